using UnityEngine;

/// <summary>
/// Spins a loading icon in steps of 15 degrees every framesToSkip frames; framesToSkip must not be
/// zero.
/// </summary>
public class LoadingRotator : MonoBehaviour
{
	int frameCount = 0;
	public int framesToSkip = 7;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		frameCount++;

		if (frameCount % framesToSkip == 0)
		{
			transform.RotateAround(new Vector3(0, 0, 1), -Mathf.Deg2Rad * 15);
		}
	}
}
