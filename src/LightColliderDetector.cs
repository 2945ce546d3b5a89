using UnityEngine;

/// <summary>
/// Hands the trigger messages of the light beam's collider on as events.
/// </summary>
public class LightColliderDetector : MonoBehaviour
{
	public delegate void TriggerHandler(Collider other);

	public event TriggerHandler TriggerEntered;
	public event TriggerHandler TriggerExit;
	public event TriggerHandler TriggerStay;

	void OnTriggerEnter(Collider other)
	{
		if (TriggerEntered != null) TriggerEntered(other);
	}

	void OnTriggerExit(Collider other)
	{
		if (TriggerExit != null) TriggerExit(other);
	}

	void OnTriggerStay(Collider other)
	{
		if (TriggerStay != null) TriggerStay(other);
	}
}
