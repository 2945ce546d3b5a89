using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches the lights of a car by light system and updates the active ones every frame.
/// </summary>
public class LightManager : MonoBehaviour
{
	public enum LightSystem { None, Halogen, TurnLight, CurveLight, AFS, aHDG, vHDG }

	public LightSystem startMode = LightSystem.Halogen;
	private LightSystem mode = LightSystem.None;
	private List<BaseLight> activeLights = new List<BaseLight>();

	public LightSystem Mode
	{
		get { return mode; }
		set
		{
			if (value == mode) return;
			mode = value;
			foreach (BaseLight light in GetComponents<BaseLight>())
			{
				light.Deactivate();
			}
			activeLights.Clear();
			// AFS comes first, since the lights after it ask whether it is on.
			switch (mode)
			{
			case LightSystem.Halogen: Use(typeof(Halogen)); break;
			case LightSystem.TurnLight: Use(typeof(TurnLight)); break;
			case LightSystem.CurveLight: Use(typeof(CurveLight)); break;
			case LightSystem.AFS: Use(typeof(AFS), typeof(CurveLight)); break;
			case LightSystem.aHDG: Use(typeof(AFS), typeof(CurveLight), typeof(AHDG)); break;
			case LightSystem.vHDG: Use(typeof(AFS), typeof(CurveLight), typeof(VHDG), typeof(MatrixLED)); break;
			}
		}
	}

	void Use(params System.Type[] lightTypes)
	{
		foreach (System.Type type in lightTypes)
		{
			BaseLight light = (BaseLight)GetComponent(type);
			if (light != null)
			{
				light.Activate();
				activeLights.Add(light);
			}
		}
	}

	void Awake()
	{
		Mode = startMode;
	}

	void Update()
	{
		foreach (BaseLight light in activeLights.ToArray())
		{
			light.OnLightUpdate();
		}
	}

	/// <summary>
	/// True when every active light can switch its high beam by hand.
	/// </summary>
	public bool HasManualHighBeam
	{
		get
		{
			foreach (BaseLight light in activeLights)
			{
				if (!light.HasManualHighBeam) return false;
			}
			return true;
		}
	}

	public bool IsManualHighBeamActivated
	{
		get
		{
			foreach (BaseLight light in activeLights)
			{
				if (light.manualHighBeamActivated) return true;
			}
			return false;
		}
		set
		{
			foreach (BaseLight light in activeLights)
			{
				light.manualHighBeamActivated = value;
			}
		}
	}

	public void SwitchHighBeam()
	{
		IsManualHighBeamActivated = !IsManualHighBeamActivated;
	}

	public ICarSignalsInfo GetCarSignalsInfo()
	{
		return GetComponent(typeof(ICarSignalsInfo)) as ICarSignalsInfo;
	}
}
