/*
 * Maps the Scenes enum to Unity scene loads behind a lazily found singleton. The instance getter
 * reuses any SceneManager already in the scene, or creates one on a new object that is kept across
 * loads. ChangeScene then loads the matching scene by name.
 */
using UnityEngine;

public class SceneManager: MonoBehaviour {
    public Scenes currentScene = Scenes.StartScreen;
	
	private static SceneManager mInst;
	
    public static SceneManager instance
	{
        get
		{
            // The search runs only while no instance is cached, so its cost is paid once.
            if (mInst == null)
			{
                mInst = FindObjectOfType(typeof(SceneManager)) as SceneManager;
				
                if ( mInst == null )
				{
                    GameObject go = new GameObject("_SceneManager");
                    // Kept across scene loads, so the created instance survives the loads that
                    // ChangeScene starts.
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<SceneManager>();
                }
            }
            return mInst;
        }
    }
	
	public enum Scenes {
        StartScreen,
        LevelSelect,
        MapBuilder,
        Game,
		Statistik,
		InfomodusAuswahl,
		
		//game modes
		Abbiegelicht,
		Kurvenlicht,
		AFS,
		aHDG,
		vHDG,
		
		//Demo
		DemoSelect,
		DemoGUI
    }
	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
	
	}

	/// <summary>
	/// Only the cases listed here load a scene. LevelSelect returns without loading, and Statistik
	/// and InfomodusAuswahl reach the default warning.
	/// </summary>
	public void ChangeScene(Scenes sceneName)
    {
	    switch (sceneName) {
	        case Scenes.StartScreen:
	            Application.LoadLevel("StartScreen");
	            break;
	        case Scenes.MapBuilder:
	            Application.LoadLevel("MapBuilder");
	            break;
	        case Scenes.LevelSelect:
	            break;
	        case Scenes.Game:
				Application.LoadLevelAsync("Game"); //async load for showing loading screen before loading new scene.
				ShowLoading();
	            break;
			case Scenes.AFS:
	            Application.LoadLevel("Demo - AFS");
	            break;
			case Scenes.aHDG:
	            Application.LoadLevel("Demo - aHDG");
	            break;
			case Scenes.vHDG:
	            Application.LoadLevel("Demo - vHDG");
	            break;
			case Scenes.Kurvenlicht:
	            Application.LoadLevel("Demo - curve light");
	            break;
			case Scenes.Abbiegelicht:
	            Application.LoadLevel("Demo - turn light");
	            break;
			case Scenes.DemoSelect:
	            Application.LoadLevel("Demo - Select");
	            break;
			case Scenes.DemoGUI:
	            Application.LoadLevel("Demo GUI");
	            break;
	        default:
	            Debug.LogWarning("no scene for this scene target" + sceneName);
	            break;
	    }
	}
	
	private void ShowLoading()
	{
		// Needs an object with exactly this name and a UISprite in the current scene; otherwise
		// Find returns null and this line throws.
		GameObject.Find("Sprite (Loading)").GetComponent<UISprite>().enabled = true;
	}
}
