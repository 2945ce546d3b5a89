using UnityEngine;

/// <summary>
/// Common part of the car's light systems: activation, the shared light rig, the manual high beam
/// flags and the car's movement and signal sources.
/// </summary>
public abstract class BaseLight : MonoBehaviour
{
	public GameObject CarMovementInfo;
	public GameObject CarSignalsInfo;

	public bool IsActivated { get; private set; }
	public bool HasManualHighBeam { get; protected set; }

	protected bool manualHighBeamActive;
	public bool manualHighBeamActivated;

	protected SharedLightController sharedLightController;
	protected LightSettings lightSettings;
	protected ICarMovementInfo carMovementInfo;
	public ICarSignalsInfo carSignalsInfo;

	/// <summary>
	/// Finds the rig on this car and the interfaces on the objects set, or on this car.
	/// </summary>
	public void Init()
	{
		sharedLightController = GetComponent<SharedLightController>();
		lightSettings = GetComponent<LightSettings>();
		carMovementInfo = (CarMovementInfo != null ? CarMovementInfo : gameObject).GetComponent(typeof(ICarMovementInfo)) as ICarMovementInfo;
		carSignalsInfo = (CarSignalsInfo != null ? CarSignalsInfo : gameObject).GetComponent(typeof(ICarSignalsInfo)) as ICarSignalsInfo;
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
