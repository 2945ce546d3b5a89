using System;
using UnityEngine;

/// <summary>
/// The beam of each light mode: a cookie for the top light and a tilt, applied through the
/// SharedLightController beside it.
/// </summary>
public class LightSettings : MonoBehaviour
{
	public enum LightMode { Halogen, HalogenHighBeam, Town, Country, Motorway, HighBeam }

	[Serializable]
	public class ModeSetting
	{
		public LightMode Mode;
		public Texture Cookie;
		public float RotationX;
	}

	public ModeSetting[] Settings;

	public LightMode Mode { get; private set; }

	ModeSetting Get(LightMode mode)
	{
		foreach (ModeSetting setting in Settings)
		{
			if (setting.Mode == mode) return setting;
		}
		return new ModeSetting() { Mode = mode };
	}

	public void SetTo(LightMode mode)
	{
		Mode = mode;
		ModeSetting setting = Get(mode);
		SharedLightController controller = GetComponent<SharedLightController>();
		controller.SetTopCookie(setting.Cookie);
		controller.SetRotationX(setting.RotationX);
	}

	/// <summary>
	/// Shows a blend of two modes, t of the way from a to b, with the given cookie; Mode stays.
	/// </summary>
	public void SetToTempMix(LightMode a, LightMode b, float t, Texture cookie)
	{
		SharedLightController controller = GetComponent<SharedLightController>();
		controller.SetTopCookie(cookie);
		controller.SetRotationX(Mathf.Lerp(Get(a).RotationX, Get(b).RotationX, t));
	}

	public void ResetCurrentMode()
	{
		SetTo(Mode);
	}
}
