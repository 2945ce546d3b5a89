using UnityEngine;

public class StartGame : MonoBehaviour
{
	public GameManager gameManager;
	public PauseGame pauseScript;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Resumes on release by restoring the time scale and then starting the game timer.
	/// </summary>
	void OnPress (bool isPressed)
    {
        if (!isPressed)
        {
            Time.timeScale = pauseScript.GetTimeScale();
            gameManager.GetGameTimer().Start();
        }
    }
}
