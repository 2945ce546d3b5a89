/*
 * Reports a velocity as a Vector3, its magnitude and a steering angle.
 */
using UnityEngine;

public interface ICarMovementInfo
{
	Vector3 GetVelocity();
	float GetVelocityMagnitude();
	float GetSteeringAngle();
}
