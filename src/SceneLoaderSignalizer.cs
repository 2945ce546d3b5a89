using UnityEngine;

/// <summary>
/// Loads levelName as soon as the object starts.
/// </summary>
public class SceneLoaderSignalizer : MonoBehaviour {

	public string levelName;
	
	public SceneLoader mySceneLoader;
	
	// Use this for initialization
	void Start () 
	{
		
		// Falls back to a SceneLoader on the same object when none is assigned.
		if(mySceneLoader == null)
		{
			mySceneLoader = this.gameObject.GetComponent<SceneLoader>();
		}
		
		mySceneLoader.LoadScene(levelName);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
}
