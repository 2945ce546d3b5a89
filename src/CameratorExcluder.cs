/*
 * Decides whether a screen point lands on GUI geometry under one of the listed excluder
 * transforms, so a drag starting there can be ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class CameratorExcluderPair {
	public Transform Excluder;
	public Camera Cam;
}

public class CameratorExcluder : MonoBehaviour {
	public CameratorExcluderPair[] Excluders;
	public bool IsExcluded(Vector2 v) {
		if (Excluders.Length > 0) {
			foreach (var excluderPair in Excluders) {
				RaycastHit hit;
				var cam = excluderPair.Cam == null ? Camera.main : excluderPair.Cam;
				var excluder = excluderPair.Excluder;
				// Casts up to 100 units against only the GUI layer; the first hit under the pair's
				// Excluder returns true, and an empty array returns false.
				if (Physics.Raycast(cam.ScreenPointToRay(v), out hit, 100f, 1<<LayerMask.NameToLayer("GUI"))) {
					var obj = hit.collider.gameObject;
					if (obj.transform.IsChildOf(excluder)) {
						return true;
	                }
	            }
	   		}
		}
		return false;
	}
}
