/*
 * Turns left-button drags and the scroll wheel into Camerator rotation and zoom. A press outside
 * excluded GUI starts manipulation, held-button mouse deltas rotate the camera, and release stops
 * it so momentum continues.
 */
using UnityEngine;

public class CameratorInputMouse : CameratorInputBase {
	private Camerator camerator;
	private CameratorExcluder excluder;
	private Vector3 startPos;
	private Vector3 oldPos;
	bool isManipulating;
	void Start () {
		camerator = GetComponent<Camerator>();
		excluder = GetComponent<CameratorExcluder>();
	}
	
	void Update () {
		if (AzimuthPerScreenWidth > 0) {
			// A positive AzimuthPerScreenWidth replaces both speeds: 3.14 rad over 1000 px gives
			// 0.00314 rad per pixel.
			HorizontalSpeed = AzimuthPerScreenWidth / Screen.width;
            VerticalSpeed = HorizontalSpeed;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			oldPos = startPos = Input.mousePosition;
            if (excluder == null || !excluder.IsExcluded(oldPos)) {
                camerator.StartManipulation();
            }
		}
		if (camerator.IsManipulating && Input.GetMouseButtonUp(0)) {
			camerator.StopManipulation();
		}
		
		if (camerator.IsManipulating && Input.GetMouseButton(0)) {
			var delta = Input.mousePosition - oldPos;
			oldPos = Input.mousePosition;
			
			camerator.AddAzimuthAngle(- delta.x * HorizontalSpeed);
			camerator.AddPolarAngle(delta.y * VerticalSpeed);
		}
		
		camerator.AddDistance(Input.GetAxis("Mouse ScrollWheel") * - ZoomSpeed);
	}
}
