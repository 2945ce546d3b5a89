using UnityEngine;
using LightMode = LightSettings.LightMode;

/// <summary>
/// Adaptive front lighting: town, country or motorway light by the car's speed in km/h.
/// </summary>
public class AFS : BaseLight
{
	public float CountrySpeed = 50;
	public float MotorwaySpeed = 100;

	LightMode currentMode;

	/// <summary>
	/// The German text key of the current mode.
	/// </summary>
	public string ModeName
	{
		get
		{
			switch (currentMode)
			{
			case LightMode.Town: return "Stadt";
			case LightMode.Motorway: return "Autobahn";
			default: return "Landstraße";
			}
		}
	}

	LightMode ModeBySpeed()
	{
		float speed = carMovementInfo.GetVelocityMagnitude();
		if (speed < CountrySpeed) return LightMode.Town;
		if (speed < MotorwaySpeed) return LightMode.Country;
		return LightMode.Motorway;
	}

	protected override void OnActivate()
	{
		Init();
		currentMode = ModeBySpeed();
		lightSettings.SetTo(currentMode);
	}

	/// <summary>
	/// Sets the mode only when the speed asks for another, so the lights after it may change the
	/// beam in between.
	/// </summary>
	public override void OnLightUpdate()
	{
		LightMode mode = ModeBySpeed();
		if (mode != currentMode)
		{
			currentMode = mode;
			lightSettings.SetTo(mode);
		}
	}
}
