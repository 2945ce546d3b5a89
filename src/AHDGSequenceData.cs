using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distance range for one traffic direction of the adaptive cut-off line.
/// </summary>
[Serializable]
public class AHDGSequenceData
{
	public float FarDistance;
	public float NearDistance;

	/// <summary>
	/// -1 beyond FarDistance or with no tracked cars; otherwise the step, below steps, that the
	/// distance reaches between FarDistance (0) and NearDistance (the last).
	/// </summary>
	public int GetIndexByDistance(float dist, int steps, HashSet<GameObject> trackedObjects)
	{
		if (dist > FarDistance || trackedObjects.Count == 0) return -1;

		float t = Mathf.Clamp01((FarDistance - dist) / (FarDistance - NearDistance));
		return Mathf.Min(Mathf.FloorToInt(t * steps), steps - 1);
	}
}
