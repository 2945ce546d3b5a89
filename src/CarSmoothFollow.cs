using UnityEngine;

/// <summary>
/// Chase camera: stays behind and above the target and turns after it, the slower the greater
/// rotationSnapTime.
/// </summary>
public class CarSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 12f;
	public float height = 5f;
	public float rotationSnapTime = 0.3f;

	float yaw;
	float yawVelocity;

	void LateUpdate()
	{
		if (target == null) return;

		float targetYaw = target.eulerAngles.y;
		// Turns the short way round.
		float delta = (targetYaw - yaw + 540f) % 360f - 180f;
		yaw = Mathf.SmoothDamp(yaw, yaw + delta, ref yawVelocity, rotationSnapTime);
		Quaternion rotation = Quaternion.Euler(0, yaw, 0);
		transform.position = target.position - rotation * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt(target.position, Vector3.up);
	}
}
