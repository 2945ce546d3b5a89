using UnityEngine;

public class LichtquellernLoader : MonoBehaviour {


	private GameObject targetGo;

	// Use this for initialization
	void Start () {
		OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () {
		// The panel is found by its exact name; if it is absent, nothing is switched.
		targetGo = GameObject.Find("Panel Lichtquellen");
		if(targetGo!=null)
			NGUITools.SetActiveChildren(targetGo, true);
	}

	/// <summary>
	/// Switches off the children of the panel found at the last enable.
	/// </summary>
	void OnDisable () {
		if(targetGo!=null)
			NGUITools.SetActiveChildren(targetGo, false);
	}
}
