/*
 * Swings the shared lights sideways, easing their Y rotation each update toward the steering
 * angle, toward an override set by AHDG or VHDG, or toward startRotation in Town mode. While AFS
 * is off, it also switches between HighBeam and Country whenever the manual high-beam request
 * changes.
 */
using UnityEngine;
using LightMode = LightSettings.LightMode;

public class CurveLight : BaseLight
{
	#region Variables
	private const string TWEEN_CURVE_LIGHT_NAME = "tweenCurveLight";
	public float AnimationTime = 0.05f;
	float TweenThreshold = 0.1f;

	float startRotation, rotation;

	public float OverrideRotation;
	public bool DoOverrideRotation = false;
	float targetRotation;
	float rotationVelocity;
	float lerpDamping;


	AFS afs;

	bool isTweening;
	#endregion Variables

	public CurveLight()
	{
		HasManualHighBeam = true;
	}


	#region Initialization
	protected override void OnActivate()
	{
		Init();

		afs = GetComponent<AFS>();
		manualHighBeamActive = manualHighBeamActivated = false;

		if (!afs.IsActivated)
		{
			lightSettings.SetTo(LightMode.Country);
		}
	}

	protected override void OnDeactivate()
	{
		if (sharedLightController.GetRotationY() != 0)
		{
			TweenTo(startRotation);
		}
	}
	#endregion Initialization

	public override void OnLightUpdate()
	{
		if (!IsActivated) return;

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

		//lerp to desired angle
		lerpDamping = carMovementInfo.GetVelocityMagnitude() / 5;
		// Damping grows with speed and has a floor of 0.5. At speed 10 it is 2, so at 60 frames a
		// second each frame closes about 3% of the gap to targetRotation.
		lerpDamping = Mathf.Max(.5f, lerpDamping);
		rotation = Mathf.Lerp(rotation, targetRotation, lerpDamping * Time.deltaTime);
		sharedLightController.SetRotationY(rotation);


		//update target data
		if (lightSettings.Mode == LightMode.Town)
		{
			// The target set here and below comes after the lerp, so a new target is first used on
			// the next update.
			if (sharedLightController.GetRotationY() != 0)
			{
				targetRotation = startRotation;
			}
		}
		else
		{
			if (DoOverrideRotation)
			{
				targetRotation = OverrideRotation;
			}
			else
			{
				targetRotation = carMovementInfo.GetSteeringAngle();
			}
		}
	}


	void TweenTo (float r)
	{
		// Stops any earlier curve-light tween so two tweens never fight over the rotation.
		iTween.StopByName(TWEEN_CURVE_LIGHT_NAME);
		iTween.ValueTo(gameObject, iTween.Hash("name", TWEEN_CURVE_LIGHT_NAME, "from", sharedLightController.GetRotationY(), "to", r, "time", AnimationTime,
			"onupdate", "OnCurveLightUpdateValue"));
	}


	#region Tweening
	public void OnCurveLightUpdateValue (float f)
	{
		sharedLightController.SetRotationY(f);
	}
	#endregion Tweening
}
