/*
 * Runs when the light-selection confirm control is pressed: if every route piece in GUICreator has
 * a light system, it loads sceneName through thisroot.
 */
using UnityEngine;
public class LichtAuswahlCheck : MonoBehaviour {

	public GUILevelCreator GUICreator;
	public string sceneName;
	public SceneRoot thisroot;
	public PanelSignalizer dialogOpener;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnPress(bool isDown)
	{
		// Releases are ignored; only the press-down event is handled.
		if(!isDown) return;
		
		bool goodToGo = true;
		
		// An empty or all-null strechenteile leaves goodToGo true, so the scene loads.
		foreach(DragDropDestStrecke strecke in GUICreator.strechenteile)
		{
			if(strecke!=null)
			if(strecke.lichtsystemAuswahl == Lichtsystem.lichtsysteme.none)
			{
				goodToGo = false;
			}
		}

		if(goodToGo)
		{
			thisroot.LetLoadScene(sceneName);
		}
		else
		{
			// Otherwise each unselected piece defaults to Halogen, both on the piece and in
			// GameState.instance.route at its abschnittNr, and the dialog opens instead of loading
			// the scene.
			foreach(DragDropDestStrecke strecke in GUICreator.strechenteile)
			{
				if(strecke!=null)
					if(strecke.lichtsystemAuswahl == Lichtsystem.lichtsysteme.none)
				{
					strecke.lichtsystemAuswahl = Lichtsystem.lichtsysteme.Halogen;
					GameState.instance.route[strecke.abschnittNr].lightMode = LightManager.LightSystem.Halogen;
					strecke.SetLightType(LanguageManager.instance.GetText("Halogen"));

				}
			}
			dialogOpener.SendMessage("OnPress", true);
		}
	}
}
