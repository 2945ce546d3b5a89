using UnityEngine;

/// <summary>
/// A press pauses the race: time stands still and the race timer stops.
/// </summary>
public class PauseGame : MonoBehaviour
{
	public GameManager gameManager;

	private float timeScale = 1f;

	void OnPress(bool isPressed)
	{
		if (isPressed && Time.timeScale > 0)
		{
			timeScale = Time.timeScale;
			Time.timeScale = 0;
			gameManager.StopRaceTimer();
		}
	}

	/// <summary>
	/// The time scale to resume with.
	/// </summary>
	public float GetTimeScale()
	{
		return timeScale;
	}
}
