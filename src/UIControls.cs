/*
 * Repeats a player action on every physics step while its button is held, with OnPress setting
 * clicked. The light switch instead fires once per press, because released only returns to true
 * after a step with the button up.
 */
using UnityEngine;

public class UIControls : MonoBehaviour
{
	public enum Controls
	{
		SteerLeft,
		SteerRight,
		Brake,
		Reset,
		SwitchLights
	}

	public Player player;
	public Controls control;

	bool clicked;
	bool released = true;

	void FixedUpdate()
	{
		if (clicked)
		{
			switch(control)
			{
			case Controls.Brake:
				player.Brake();
				break;
			case Controls.SteerLeft:
				player.SteerLeft();
				break;
			case Controls.SteerRight:
				player.SteerRight();
				break;
			case Controls.Reset:
				Application.LoadLevel(0);
				break;
			case Controls.SwitchLights:
				if(released)
				{
					player.gameObject.GetComponent<DebugPerformance>().SwitchLights();
					player.GetComponent<LightManager>().SwitchHighBeam();
				}
				break;
			}
			
			released = false;
		}
		else
		{
			released = true;
		}
	}
	
	void OnPress(bool state)
	{
		clicked = state;
	}
}
