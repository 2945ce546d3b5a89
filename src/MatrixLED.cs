using UnityEngine;

public class MatrixLED : BaseLight
{
	private bool IsActivated;
	
	public Texture2D[] ProfileSequence;
	public float distance = 0;
		
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}

	public override void OnLightUpdate ()
	{
		if (sharedLightController == null)
		{
			return;
		}

		// distance is expected in 0..1; 0.5 with 5 textures picks index 2, and values outside that
		// range index out of bounds.
		sharedLightController.SetTopCookie(ProfileSequence[(int)(distance * (ProfileSequence.Length - 1))]);
	}

	protected override void OnActivate ()
	{
	}

}
