/*
 * Sets the halogen low beam on activation. Each light update then switches between Halogen and
 * HalogenHighBeam whenever the manual high-beam request differs from the state already applied.
 */
using UnityEngine;
using LightMode = LightSettings.LightMode;

public class Halogen : BaseLight
{
	public Halogen () { HasManualHighBeam = true; }

	protected override void OnActivate ()
	{
		Init();

		manualHighBeamActive = manualHighBeamActivated = false;
		lightSettings.SetTo(LightMode.Halogen);
	}

	public override void OnLightUpdate ()
	{
		if (manualHighBeamActive != manualHighBeamActivated)
		{
			manualHighBeamActive = manualHighBeamActivated;

			if (manualHighBeamActive)
			{
				lightSettings.SetTo(LightMode.HalogenHighBeam);
			}
			else
			{
				lightSettings.SetTo(LightMode.Halogen);
			}
		}
	}
}
