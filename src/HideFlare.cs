/*
 * Drives the LensFlare from the Camerator's animation events: on a start it turns the flare on
 * only for target id 2, and on completion leaves it enabled exactly when the target id is 2.
 */
using UnityEngine;

public class HideFlare : MonoBehaviour {
	
	public Camerator cam;
	
	LensFlare flare;
	CameratorTargetProvider camTargetProvider;
	
	void Awake() {
		flare = GetComponent<LensFlare>();
		camTargetProvider = cam.GetComponent<CameratorTargetProvider>();
		
		cam.AnimationStarted += AnimationStartedHandler;
		cam.AnimationCompleted += AnimationCompletedHandler;
	}
	
	void AnimationStartedHandler() {
		if( camTargetProvider.Id == 2 )
			flare.enabled = true;
	}
	
	void AnimationCompletedHandler() {
		flare.enabled = camTargetProvider.Id == 2;
	}
	
}
