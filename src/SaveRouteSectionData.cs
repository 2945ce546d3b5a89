/*
 * Receives press events but does nothing on either press or release.
 */
using UnityEngine;

public class SaveRouteSectionData : MonoBehaviour {

	void OnPress(bool isPressed)
	{
		if(isPressed == false)
			return;
	}
}
