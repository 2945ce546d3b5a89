using UnityEngine;

public class DemoSceneLoaderButtonHandler : MonoBehaviour {

	public DemoSceneLoader sceneLoader;
	public string SceneName;
	
	void OnClick () {
		sceneLoader.LoadScene(SceneName);
	}
	
	/// <summary>
	/// Only a release calls LoadScene; the OnClick of the same release asks for the same scene.
	/// </summary>
	void OnPress (bool isDown) {
		if (!isDown) {
			sceneLoader.LoadScene(SceneName);
		}
	}
}
