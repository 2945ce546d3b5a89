/*
 * Shows a confirm overlay on any press event. Confirm clears the object pool, restores the paused
 * time scale, restarts the game timer and loads the demo GUI for the current light mode, while
 * Reject hides the overlay.
 */
using UnityEngine;

public class ShowMore : MonoBehaviour {
	public GameObject uiObject;
	public GameManager gameManager;
	public PauseGame pauseScript;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress(bool isPressed)
    {
		NGUITools.SetActive(uiObject, true);
    }
	
	public void Confirm()
	{
		GameObjectPool.Instance.Clear();

		if(pauseScript != null)
		{
			Time.timeScale = pauseScript.GetTimeScale();
		}
		
		gameManager.GetGameTimer().Start();
		gameManager.sceneRoot.SetTargetView(gameManager.GetLightManager().Mode);
		gameManager.sceneRoot.LetLoadScene("Demo GUI");
	}
	
	public void Reject()
	{
		HideOverlay();
	}
	
	private void HideOverlay()
	{
		NGUITools.SetActive(uiObject, false);
	}
}
