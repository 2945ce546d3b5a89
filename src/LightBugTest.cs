/*
 * Lets two sliders move and tilt TopLight relative to the pose saved in Start.
 */
using UnityEngine;

public class LightBugTest : MonoBehaviour
{
	public Light TopLight;

	Vector3 topLightPos;
	Vector3 topLightRot;

	// Use this for initialization
	void Start ()
	{
		topLightPos = TopLight.transform.position;
		topLightRot = TopLight.transform.rotation.eulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnSlider0Change (float f)
	{
		// A slider value of 0.5 keeps the saved height, while 0 and 1 shift the light 50 units
		// down or up.
		TopLight.gameObject.transform.position = topLightPos + new Vector3(0, (f - .5f) * 100, 0);
	}

	public void OnSlider1Change (float f)
	{
		TopLight.gameObject.transform.rotation = Quaternion.Euler(topLightRot + new Vector3(f * 90, 0, 0));
	}
}
