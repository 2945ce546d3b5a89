/*
 * On release, picks the light system whose preview object is active and hands it to the scene root
 * before loading the demo GUI scene.
 */
using UnityEngine;

public class ShowMoreLichtauswahl : MonoBehaviour {

	SceneRoot myRoot;
	
	LightManager.LightSystem currentTarget;

	public GameObject Abbiegelicht;
	public GameObject Kurvenlicht;
	public GameObject AFS;
	public GameObject aHDG;
	public GameObject vHDG;
	
	// Use this for initialization
	void Start ()
	{
		myRoot = (SceneRoot)FindObjectOfType(typeof(SceneRoot));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnPress(bool isPressed)
    {
		// Acts on release only, so one click loads once.
		if(isPressed) return;
		
		// The checks run in order and later ones overwrite earlier ones, so with several objects
		// active the last, vHDG, wins. With none active, the previous target is kept.
		if(Abbiegelicht.active == true)
			currentTarget = LightManager.LightSystem.TurnLight;
		
		if(Kurvenlicht.active == true)
			currentTarget = LightManager.LightSystem.CurveLight;
		
		if(AFS.active == true)
			currentTarget = LightManager.LightSystem.AFS;
		
		if(aHDG.active == true)
			currentTarget = LightManager.LightSystem.aHDG;
		
		if(vHDG.active == true)
			currentTarget = LightManager.LightSystem.vHDG;
		
		myRoot.SetTargetView(currentTarget);
		myRoot.LetLoadScene("Demo GUI");
	}
}
