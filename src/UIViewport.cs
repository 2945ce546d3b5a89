using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows you to create a camera that will act as if it's a child of the Viewport 2D panel.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;	// Source camera that acts as the parent for this camera
	public Transform topLeft;	// World position defining the top-left corner of the area this camera will render to
	public Transform bottomRight;	// World position defining the bottom-right corner of the area this camera will render to
	public float fullSize = 1f;	// Camera's size if this camera would be taking up the full screen

	Camera mCam;

	/// <summary>
	/// Cache this camera and fall back to the main camera as the source.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the viewport rect and orthographic size after all other camera actions have taken place.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Viewport rect is normalized from screen pixels, with y counted from the bottom, so
			// bottomRight gives y and height is top minus bottom. Screen 1000x800, v0 (100,600),
			// v1 (500,200) gives rect (0.1, 0.25, 0.4, 0.5).
			Rect rect = new Rect(
				v0.x / Screen.width,
				v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width,
				(v0.y - v1.y) / Screen.height);

			// Size scales with the rect height, keeping world units per pixel equal to a
			// full-screen camera.
			float s = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != s) mCam.orthographicSize = s;
		}
	}
}
