/*
 * Pairs two panels as a choice between control modes, stored in PlayerPrefs under ControlMode with
 * Neigung as the default. A chosen panel sets its highlight sprite and flags its partner. The
 * partner's Update then swaps it to the black sprite.
 */
using UnityEngine;

public class SettingsPanel : MonoBehaviour {
	
	public UISlicedSprite bgGfx;
	public SettingsPanel otherPanel;
	
	public enum Controllmode
	{
		Touch, Neigung
	}
	public Controllmode thisControllmode;		

	public bool isHilight = false;
	public bool hasChanged = false;
	
	// Use this for initialization
	void Start ()
	{
		if(!PlayerPrefs.HasKey("ControlMode"))
		{
			PlayerPrefs.SetString("ControlMode", "Neigung");
		}
	
		if(bgGfx == null)
		{
			Debug.LogError("bgGfx == null");
			
		}
		// The mode is compared by enum name, so stored strings must match the member names
		// exactly.
		if(PlayerPrefs.GetString("ControlMode", "Touch") == thisControllmode.ToString())
		{
			bgGfx.spriteName = "Button_hilight";
			isHilight = true;
			otherPanel.isHilight = false;
			otherPanel.hasChanged = true;
		}
		else
		{
			bgGfx.spriteName = "Button Schwarz";
			isHilight = false;
			otherPanel.isHilight = true;
			otherPanel.hasChanged = true;
		}
		
	}
	
	void OnPress(bool isPressed)
	{
		if(isPressed == false)
		{
			bgGfx.spriteName = "Button_hilight";
			isHilight = true;
			otherPanel.isHilight = false;
			otherPanel.hasChanged = true;
			PlayerPrefs.SetString("ControlMode", thisControllmode.ToString());
		}
	}
	
	// Update is called once per frame
	void Update () {
	// Only unhighlighting changes the sprite here; the highlight sprite is set by Start or
	// OnPress.
	if(hasChanged == true)
	{
		if(isHilight == false)
			bgGfx.spriteName = "Button Schwarz";
		
		hasChanged = false;			
	}
	}
}
