/*
 * Fades a left or right turn light and swaps the top light's cookie as the car's indicator
 * changes, unless the player is on a road other than a motorway. OnLightUpdate picks the profile
 * that matches the current light mode and maps the indicators to -1, 0 or 1. On a change, it
 * starts an iTween that drives value there over 0.2 seconds, and each tween step calls SetByValue,
 * which scales the side light's intensity and picks a cookie frame. While AFS is off, it also
 * handles the manual high-beam switch.
 */
using System;
using UnityEngine;
using LightMode = LightSettings.LightMode;

public class TurnLight : BaseLight
{
	#region Classes
	[System.Serializable]
	public class TurnLightProfile
	{
		public LightSettings.LightMode	Mode;
		public	Texture[]				LeftProfiles;
		public	Texture[]				RightProfiles;
	}
	#endregion Classes
	
	#region Variables
	private const string TWEEN_NAME_TURNLIGHT = "tweenTurnlight";
	float value = 0;
	TurnLightProfile currentProfile;

	public Light		TurnlightLeft;
	public Light		TurnlightRight;

	public TurnLightProfile[] Profiles;

	float fadeInTime;

	bool isTweening = false;

	int oldIndicatorInt = 0;
	AFS						afs;



	float intensityLeft;
	float intensityRight;

	Player player;

	#endregion Variables

	public TurnLight () { HasManualHighBeam = true; }

	#region Lifetime
	protected override void OnActivate ()
	{
		Init();

		afs = GetComponent<AFS>();

		if (!afs.IsActivated)
		{
			lightSettings.SetTo(LightMode.Country);
		}


		// Base intensities are captured here, before both lights are switched off, so that a value
		// of 1 restores full brightness.
		intensityLeft = TurnlightLeft.intensity;
		intensityRight = TurnlightRight.intensity;

		TurnlightLeft.enabled = TurnlightRight.enabled = false;

		player = GetComponent<Player>();
	}
	protected override void OnDeactivate ()
	{
		// When a profile has been chosen, a value of zero makes SetByValue restore the current
		// mode and switch both turn lights off.
		value = 0;
		SetByValue();
		oldIndicatorInt = 0;

		iTween.StopByName(TWEEN_NAME_TURNLIGHT);
		isTweening = false;
	}
	#endregion Lifetime

	public override void OnLightUpdate ()
	{
		if (!IsActivated)
			return;

		//manual switches
		if (!afs.IsActivated && manualHighBeamActive != manualHighBeamActivated)
		{
			manualHighBeamActive = manualHighBeamActivated;
			
			if (manualHighBeamActive)
			{
				lightSettings.SetTo(LightMode.HighBeam);
			}
			else
			{
				lightSettings.SetTo(LightMode.Country);
			}
		}

		// Off the motorway the method stops here, so the indicators have no effect, while the
		// high-beam switch above still runs.
		if (player != null && player.GetCurrentRoadType() != RoadBuilder.RoadType.Motorway)
			return;

		//get current profile
		currentProfile = GetProfileByLightMode();

		if (currentProfile == null) return;

		int i = GetIndicatorInt();

		if (oldIndicatorInt != i)
		{
			TweenTo(i);
		}

		oldIndicatorInt = i;
	}

	TurnLightProfile GetProfileByLightMode ()
	{
		for (int i = 0; i < Profiles.Length; i++)
		{
			if (Profiles[i].Mode == lightSettings.Mode)
			{
				return Profiles[i];
			}
		}

		return null;
	}

	int GetIndicatorInt ()
	{
		return carSignalsInfo.GetIndicatorL() ? -1 :
			(carSignalsInfo.GetIndicatorR() ? 1 : 0);
	}



	void TweenTo (float i)
	{
		iTween.StopByName(TWEEN_NAME_TURNLIGHT);
		iTween.ValueTo(gameObject, iTween.Hash("name", TWEEN_NAME_TURNLIGHT, "from", value, "to", i, "time", .2f,
			"onupdate", "OnTurnLightUpdateValue", "oncomplete", "OnTurnLightComplete"));

		isTweening = true;
	}

	void SetByValue ()
	{
		if (currentProfile == null)
			return;

		if (value == 0)
		{
			lightSettings.ResetCurrentMode();
			TurnlightLeft.enabled = TurnlightRight.enabled = false;
		}
		else if (value < 0) //case left
		{
			TurnlightRight.enabled = false;
			TurnlightLeft.enabled = true;
			TurnlightLeft.intensity = Mathf.Abs(value) * intensityLeft;
			// For example, a value of -0.5 with five left profiles picks frame (int)(0.5 * 4) = 2,
			// and a value of -1 picks the last frame.
			sharedLightController.SetTopCookie(currentProfile.LeftProfiles[(int)(Mathf.Abs(value) * (currentProfile.LeftProfiles.Length - 1))]);
		}
		else if (value > 0)
		{
			TurnlightLeft.enabled = false;
			TurnlightRight.enabled = true;
			TurnlightRight.intensity = Mathf.Abs(value) * intensityRight;
			sharedLightController.SetTopCookie(currentProfile.RightProfiles[(int)(Mathf.Abs(value) * (currentProfile.RightProfiles.Length - 1))]);
		}
	}

	#region Tweening
	public void OnTurnLightUpdateValue(float f)
	{
		// Clamped so that the frame index in SetByValue cannot pass the end of a profile array.
		value = Mathf.Clamp(f, -1, 1);
		SetByValue();
	}

	public void OnTurnLightComplete()
	{
		isTweening = false;
	}
	#endregion Tweening
}
