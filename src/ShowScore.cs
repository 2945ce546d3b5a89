/*
 * Rewrites its UILabel every frame from the source chosen in datenquelle: game state values, the
 * current scene name or the car's light mode. Scene names are mapped to short labels or to
 * localized long names, and unknown names give an empty label.
 */
using UnityEngine;

public class ShowScore : MonoBehaviour
{
	public enum data
	{
		Level, 
		Points,
		Stars,
		StarsInclCost,
		LevelName,
		LightSystem,
		RaceTime,
		LongLevelName,
	}
	
	public data datenquelle;
	
	private UILabel thisLabel;
	

	
	public SceneLoader thisSceneLoader;
	
	// Use this for initialization
	void Start ()
	{
		thisLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{	
		switch(datenquelle)
		{
			case data.Stars:
				thisLabel.text = GameState.instance.stars.ToString();
				break;		
				
			case data.StarsInclCost:
				// The result can be negative; for example, 3 stars with a cost of 5 shows -2.
				int restStars = GameState.instance.stars - GameState.instance.starsCost;
				thisLabel.text = restStars.ToString();
				break;		
				
			case data.Points:
				thisLabel.text = GameState.instance.points.ToString();
				break;		
				
			case data.Level:
					thisLabel.text = GameState.instance.level.ToString();
				break;		
				
			case data.LevelName:
				// Levelnamen werden gleich benannt wie (je nach Licht) gedacht.
				if(thisSceneLoader == null)
				{
					// Logs on every frame while the loader is unassigned, and leaves the label
					// text as it was.
					Debug.LogError("thisSceneLoader == null");
					break;
				}
				
				string fixText;
				
				switch(thisSceneLoader.CurrentSceneName)
				{
					// The start scene gets a single space instead of an empty text.
					case "Demo GUI start": fixText= " ";break;
					case "Demo - vHDG": fixText= "vHDG";break;
					case "Demo - turn light": fixText= "Abbiegelicht";break;
					case "Demo - curve light": fixText= "Kurvenlicht";break;
					case "Demo - aHDG": fixText= "aHDG";break;
					case "Demo - AFS": fixText= "AFS";break;
					case "Demo GUI Lichtquellen": fixText= "Lichtquellen";break;
					case "Demo - MatrixLED": fixText= "Matrix LED";break;
					// Any scene not listed clears the label.
					default: fixText= ""; break;  
				}
				
				
				thisLabel.text = fixText;
				break;	
			case data.LongLevelName:
				// Levelnamen werden gleich benannt wie (je nach Licht) gedacht.
				if(thisSceneLoader == null)
				{
					Debug.LogError("thisSceneLoader == null");
					break;
				}
				
				string fixText1 = string.Empty;
				switch(thisSceneLoader.CurrentSceneName)
				{
					case "Demo GUI start": fixText1= " "; break;
					// Uses the same scene list as LevelName, but passes each result through
					// LanguageManager.
					case "Demo - vHDG": fixText1= LanguageManager.instance.GetText("Blendfreies Fernlicht"); break;
					case "Demo - turn light": fixText1= LanguageManager.instance.GetText("Abbiegelicht"); break;
					case "Demo - curve light": fixText1= LanguageManager.instance.GetText("Kurvenlicht"); break;
					case "Demo - aHDG": fixText1= LanguageManager.instance.GetText("Adaptive Hell-Dunkel-Grenze"); break;
					case "Demo - AFS": fixText1= LanguageManager.instance.GetText("Adaptives Frontlichtsystem"); break;
					case "Demo GUI Lichtquellen": fixText1= LanguageManager.instance.GetText("Lichtquellen"); break;
					case "Demo - MatrixLED": fixText1= LanguageManager.instance.GetText("Matrix LED"); break;
					default: fixText1= string.Empty; break;  
				}
				
				
				thisLabel.text = fixText1;
				break;				
			// RaceTime leaves the label unchanged.
			case data.RaceTime:
				break;
			case data.LightSystem:
				// Looks up the object named MainCar on every frame, so it must exist and carry a
				// LightManager.
				thisLabel.text = GameObject.Find("MainCar").GetComponent<LightManager>().Mode.ToString();
				break;	
			}
		}
}
