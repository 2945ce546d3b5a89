/*
 * Exposes inspector-set fields as fixed car movement and signal data through the two info
 * interfaces, with no physics of its own.
 */
using UnityEngine;

public class CarSim : MonoBehaviour, ICarMovementInfo, ICarSignalsInfo {
	public float Velocity;
	public float SteeringAngle;
	public bool IndicatorL;
	public bool IndicatorR;
	public bool Brake;
	
	#region ICarMovementInfo implementation
	
	public Vector3 GetVelocity ()
	{
		// Velocity is reported purely along the local forward z axis.
		return new Vector3(0, 0, Velocity);
	}
	public float GetVelocityMagnitude ()
	{
		return Velocity;
	}
	public float GetSteeringAngle ()
	{
		return SteeringAngle;
	}
	
	#endregion
	
	#region ICarSignalsInfo implementation
	
	public bool GetIndicatorL ()
	{
		return IndicatorL;
	}
	public bool GetIndicatorR ()
	{
		return IndicatorR;
	}
	public bool GetBrake ()
	{
		return Brake;
	}
	
	#endregion
}
