using UnityEngine;

public class SetTouchpoints : MonoBehaviour {
	public Transform TouchpointParent;
	public string SetActiveTargetName;
	public Transform SetactiveSetActiveTarget;

	void Start () {
		
	}
	
	void Update () {
	}

	/// <summary>
	/// Runs on both press and release, since isPressed is never checked.
	/// </summary>
	private void OnPress(bool isPressed) {
		// An explicit name wins; the target's name is used only when no name is set, and is then
		// kept for later presses.
		if( string.IsNullOrEmpty(SetActiveTargetName) && (SetactiveSetActiveTarget != null) ) {
			SetActiveTargetName = SetactiveSetActiveTarget.name;	
		}

		// BroadcastMessage calls TurnButtonOff on every component under TouchpointParent, passing
		// the chosen name so each touch point can tell whether it is the one to keep.
		TouchpointParent.BroadcastMessage("TurnButtonOff",SetActiveTargetName);
	}

	/// <summary>
	/// Keeps this touch point's target on only when it is the one named.
	/// </summary>
	private void TurnButtonOff(string targetName) {
		if(SetactiveSetActiveTarget != null) {
			NGUITools.SetActive(SetactiveSetActiveTarget.gameObject, SetactiveSetActiveTarget.name == targetName);
		}
	}
}
