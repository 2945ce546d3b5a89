using UnityEngine;

/// <summary>
/// The demo's light button: a click flips LightStatus, and its sprite shows it.
/// </summary>
public class DemoButton : MonoBehaviour
{
	public bool LightStatus = true;
	public UISprite sprite;
	public string onSpriteName;
	public string offSpriteName;

	void OnClick()
	{
		LightStatus = !LightStatus;
	}

	void Update()
	{
		sprite.spriteName = LightStatus ? onSpriteName : offSpriteName;
	}
}
