/*
 * Mutes or unmutes all game audio through AudioListener.volume, shows the state on a sprite, and
 * keeps it in PlayerPrefs across runs.
 */
using UnityEngine;

public class ToggleSound : MonoBehaviour {
	private const string SoundEnabledKey = "SoundEnabled";
	public Camera camera;
	public UISprite indicator;
	public string activeImageName;
	public string inactiveImageName;

	private bool firstUpdate = true;
	private bool soundEnabled = true;

	void Start()
	{
		if (indicator != null)
		{
			if (PlayerPrefs.HasKey(SoundEnabledKey))
			{
				// Stored as 1 for on and 0 for off; any nonzero value counts as on.
				soundEnabled = (PlayerPrefs.GetInt(SoundEnabledKey) != 0);
			}
			indicator.spriteName = soundEnabled ? activeImageName : inactiveImageName;
			AudioListener.volume = soundEnabled ? 1f : 0f;
		}
	}
	
	void Update () {
		
	}

	void OnPress(bool isPressed)
	{
		// Acts only on release, where isPressed is false, so one tap toggles once.
		if (camera != null && !isPressed)
		{
			soundEnabled = !soundEnabled;
			AudioListener.volume = soundEnabled ? 1f : 0f;
			if (indicator != null)
			{
				indicator.spriteName = soundEnabled ? activeImageName : inactiveImageName;
				PlayerPrefs.SetInt(SoundEnabledKey, soundEnabled ? 1 : 0);
				PlayerPrefs.Save();
			}
		}
	}
}
