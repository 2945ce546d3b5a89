using UnityEngine;

/// <summary>
/// Shared tuning for input sources. A positive AzimuthPerScreenWidth makes the mouse input replace
/// both drag speeds.
/// </summary>
[RequireComponent(typeof(Camerator))]
public abstract class CameratorInputBase : MonoBehaviour {
	/// <summary>
	/// Speed coefficient for camera rotation via horizontal drag.
	/// </summary>
	public float HorizontalSpeed = 0.1f;
	
	/// <summary>
	/// Speed coefficient for camera rotation via vertical drag.
	/// </summary>
	public float VerticalSpeed = 0.1f;
	
	/// <summary>
	/// Speed coefficient for camera change in distance via Zoom wheel.
	/// </summary>
	public float ZoomSpeed = 5.0f;
	
	/// <summary>
	/// Drag on entire screen is Azimuth angle turn per screen width in rad. Set this to 0 to ignore.
	/// </summary>
	public float AzimuthPerScreenWidth;
}
