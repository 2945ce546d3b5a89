/*
 * Moves the car by hand in FixedUpdate rather than through physics forces. Steering eases toward
 * its target, and speed integrates throttle, brake and drag but never drops below zero. The car
 * then yaws by a wheelbase turn and moves forward. The setters only store inputs for the next
 * step, and the getters read back that state.
 */
using UnityEngine;

/// <summary>
/// Drives a car each physics step from throttle, brake and steering. Speed is in km/h, and one
/// metre is two scene units.
/// </summary>
public class Vehicle : MonoBehaviour, ICarMovementInfo, ICarSignalsInfo
{
	private const float METERS_TO_UNITY = 2f;

	public float speed;
	public float Acceleration = 6f;
	public float BrakeDeceleration = 40f;
	public float Drag = 0.02f;
	public float MaxSteeringAngle = 30f;
	public float SteeringSpeed = 4f;
	public float WheelBase = 5f;

	float throttle;
	float brake;
	float steering;
	float targetSteering;
	bool indicatorL;
	bool indicatorR;

	void FixedUpdate()
	{
		// A kinematic body is moved by hand, not by the engine.
		if (rigidbody != null && rigidbody.isKinematic) return;

		float dt = Time.deltaTime;
		// Steering moves at most SteeringSpeed × dt per step: 4 × 0.02 = 0.08, so going from
		// straight to full lock takes 12.5 steps.
		steering += Mathf.Clamp(targetSteering - steering, -SteeringSpeed * dt, SteeringSpeed * dt);
		speed = Mathf.Max(0, speed + (throttle * Acceleration - brake * BrakeDeceleration - speed * Drag) * dt);

		// km/h goes to m/s and then to units: 36 km/h over a 0.02 s step moves 10 × 2 × 0.02 = 0.4
		// units.
		float distance = speed / 3.6f * METERS_TO_UNITY * dt;
		// The turn is distance × sin(steering angle) / WheelBase, in degrees. At full lock (30°)
		// with 0.4 units that is 0.4 × 0.5 / 5 = 0.04 rad, about 2.3°.
		float turn = distance * Mathf.Sin(GetSteeringAngle() * Mathf.Deg2Rad) / WheelBase * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * transform.rotation;
		transform.position += transform.forward * distance;
	}

	public float GetSpeed()
	{
		return speed;
	}

	public void SetThrottle(float f)
	{
		throttle = f;
	}

	public void SetBrake(float f)
	{
		brake = f;
	}

	public void SetSteering(float f)
	{
		targetSteering = Mathf.Clamp(f, -1, 1);
	}

	public void SetSteeringAbsolute(float f)
	{
		SetSteering(f);
	}

	public void SetSteeringImmediately(float f)
	{
		steering = targetSteering = Mathf.Clamp(f, -1, 1);
	}

	public void SetIndicatorL(bool on)
	{
		indicatorL = on;
	}

	public void SetIndicatorR(bool on)
	{
		indicatorR = on;
	}

	public Vector3 GetVelocity()
	{
		// The length of this vector is the km/h speed, not scene units per second.
		return transform.forward * speed;
	}

	public float GetVelocityMagnitude()
	{
		return speed;
	}

	public float GetSteeringAngle()
	{
		return steering * MaxSteeringAngle;
	}

	public bool GetIndicatorL()
	{
		return indicatorL;
	}

	public bool GetIndicatorR()
	{
		return indicatorR;
	}

	public bool GetBrake()
	{
		return brake > 0;
	}
}
