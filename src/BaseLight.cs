using UnityEngine;

/// <summary>
/// Common part of the car's light systems: activation, the shared light rig, the manual high beam
/// flags and the car's movement and signal sources.
/// </summary>
public abstract class BaseLight : MonoBehaviour
{
	public bool IsActivated { get; private set; }
	public bool HasManualHighBeam { get; protected set; }

	protected bool manualHighBeamActive;
	public bool manualHighBeamActivated;

	protected SharedLightController sharedLightController;
	protected LightSettings lightSettings;
	protected ICarMovementInfo carMovementInfo;
	protected ICarSignalsInfo carSignalsInfo;

	/// <summary>
	/// Finds the rig and the car's movement and signal sources on this car.
	/// </summary>
	public void Init()
	{
		sharedLightController = GetComponent<SharedLightController>();
		lightSettings = GetComponent<LightSettings>();
		carMovementInfo = GetComponent(typeof(ICarMovementInfo)) as ICarMovementInfo;
		carSignalsInfo = GetComponent(typeof(ICarSignalsInfo)) as ICarSignalsInfo;
	}

	public void Activate()
	{
		IsActivated = true;
		OnActivate();
	}

	public void Deactivate()
	{
		if (!IsActivated) return;
		IsActivated = false;
		OnDeactivate();
	}

	protected abstract void OnActivate();

	protected virtual void OnDeactivate()
	{
	}

	public abstract void OnLightUpdate();
}
