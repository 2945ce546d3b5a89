using UnityEngine;

public class DemoSceneLoaderButtonHandler : MonoBehaviour {

	public DemoSceneLoader sceneLoader;
	public string SceneName;
	
	void OnClick () {
		sceneLoader.LoadScene(SceneName);
	}
	
	/// <summary>
	/// Both a press and a release call LoadScene, on top of any call from OnClick.
	/// </summary>
	void OnPress (bool isDown) {
		sceneLoader.LoadScene(SceneName);
	}
}
