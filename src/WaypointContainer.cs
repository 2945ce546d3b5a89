using UnityEngine;

/// <summary>
/// A waypoint of a road piece; a speed above 0 sets the target speed from here on.
/// </summary>
public class WaypointContainer : MonoBehaviour
{
	public float speed;
}
