using System;
using UnityEngine;

/// <summary>
/// Holder for Camerator's position, target and constraints.
/// </summary>
[Serializable]
public class CameratorTarget {
	/// <summary>
	/// Transform with desired Camerator position.
	/// </summary>
	public Transform DefaultPosition;
	
	/// <summary>
	/// Transform with desired Camerator target.
	/// </summary>
	public Transform TargetPosition;

    /// <summary>
    /// Minimum difference between distance from Camerator position and target and desired distance.
    /// </summary>
    public float DistanceMinDelta;
    /// <summary>
    /// Maximum difference between distance from Camerator position and target and desired distance.
    /// </summary>
    public float DistanceMaxDelta;
	/// <summary>
	/// Minimum polar difference between Camerator position and target and desired position.
	/// </summary>
	public float PolarMinDelta;
	/// <summary>
	/// Maximum polar difference between Camerator position and target and desired position.
	/// </summary>
	public float PolarMaxDelta;
	/// <summary>
	/// Minimum azimuthal difference between Camerator position and target and desired position.
	/// </summary>
	public float AzimuthAngleMinDelta;
	/// <summary>
	/// Maximum azimuthal difference between Camerator position and target and desired position.
	/// </summary>
	public float AzimuthAngleMaxDelta;
}
