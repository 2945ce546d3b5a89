/*
 * Throttles the frame rate toward FPS by sleeping the main thread each Update, nudging the sleep
 * length up or down by one millisecond per frame.
 */
using UnityEngine;
using System.Threading;

public class CapFPS : MonoBehaviour
{
	public float FPS = 30;
	
	float millisecondsToWait = 0;

	void Update ()
	{
		double sleepTime = 1.0 / FPS - Time.deltaTime;
		
		if (sleepTime > 0)
			millisecondsToWait++;
		else
			millisecondsToWait--;
		
		// The sleep is kept between zero and one full frame period, for example 0 to 33 ms at 30
		// FPS.
		Thread.Sleep((int)Mathf.Clamp(millisecondsToWait, 0, 1.0f / FPS * 1000));
	}
}
