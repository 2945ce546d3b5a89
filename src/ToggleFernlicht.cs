/*
 * Drives the headlight button and its icons through a small state machine. Callers and presses
 * only set newLightStatus, and Update applies it by toggling the icon objects once it differs from
 * currentLightStatus. Nothing is applied until SetLighStart sees the autopilot on a road and sets
 * updateStatus. Presses switch between low and high beam, automatic mode blocks presses, and the
 * manual high-beam switch disables the button and shows the disabled icon.
 */
using UnityEngine;
using System.Collections;

public class ToggleFernlicht : MonoBehaviour {

	public GameObject fernLicht;
	public GameObject AbblendLicht;
	public GameObject AutomaticLicht;
	public GameObject AutomaticLetterA;
	
	public LightManager TargetLightManager;
	
	[SerializeField]
	private bool automaticLight = false;
	public static bool manualHighBeamActiveDeactivated = false;
	
	public Autopilot myAutopilot;
	
	private bool updateStatus;
	
	public enum Lightstatus{Abblendlicht, Fernlicht, Automatic, Disabled};
	
	public Lightstatus currentLightStatus;
	public Lightstatus newLightStatus;
	
	private GameManager myGameManager;
	
	// Use this for initialization
	void Start ()
	{
		// The coroutine runs up to its first wait right away. currentLightStatus is set to
		// Fernlicht just after, so the first change that gets applied is to Abblendlicht.
		StartCoroutine(SetLighStart());
		
		currentLightStatus = Lightstatus.Fernlicht;
		
		Debug.Log(myAutopilot.gameObject.name);	
		
		myGameManager = (GameManager)FindObjectOfType(typeof(GameManager));
	}
	
	IEnumerator SetLighStart()
	{
		// Polls once per frame until the autopilot has a road controller.
		while(myAutopilot.currentRoadController == null)
		{
			yield return new WaitForSeconds(0.0f);
		}
		
			newLightStatus = Lightstatus.Abblendlicht;
			Debug.Log("Abblendlicht");
			updateStatus = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(currentLightStatus != newLightStatus && updateStatus)
		{
			Debug.Log(newLightStatus);
			
			switch (newLightStatus)
			{
				case Lightstatus.Abblendlicht:
					fernLicht.active = false;
					AbblendLicht.active =true;
					AutomaticLicht.active = false;
					AutomaticLetterA.active = false;
				break;
				
				case Lightstatus.Fernlicht:
					fernLicht.active = true;
					AbblendLicht.active =false;
					AutomaticLicht.active = false;
					AutomaticLetterA.active = false;
				break;
				
				case Lightstatus.Automatic:
					fernLicht.active = false;
					AbblendLicht.active = false;
					AutomaticLicht.active = true;
					AutomaticLetterA.active = true;
				break;
				
				// Disabled shows the automatic icon without its letter.
				case Lightstatus.Disabled:
					AutomaticLicht.active = true;
					AutomaticLetterA.active = false;
					fernLicht.active = false;
					AbblendLicht.active = false;
				break;
			}
			
			currentLightStatus = newLightStatus;
		}
	}
	
	public void SetmanualHighBeamActiveDeactivated(bool state)
	{
		TargetLightManager.IsManualHighBeamActivated = state;
		// While the manual high beam is on, the collider is off, so the button takes no presses.
		collider.enabled = !state;
		if(state == true)
		{
			newLightStatus = Lightstatus.Disabled;
		}
		else
		{
			newLightStatus = Lightstatus.Abblendlicht;
			Debug.Log("Abblendlicht");
		}
	}
	
	public void SetAutomaticMode(bool state)
	{	
		// Calls made before a road is known are ignored, so automaticLight keeps its old value.
		if(myAutopilot.currentRoadController == null)
			return;
		
		automaticLight = state;
		
		if (state)
		{
			newLightStatus = Lightstatus.Automatic;
		}
		else
		{
			if(TargetLightManager.IsManualHighBeamActivated)
				newLightStatus = Lightstatus.Fernlicht;
			else
			{
				newLightStatus = Lightstatus.Abblendlicht;
				Debug.Log("Abblendlicht");
			}
		}
	}
	
	void OnPress(bool state)
	{
		Debug.Log("OnPress Light Button");
		
		// Acts on press, not on release, and does nothing while automatic mode is on.
		if(state == true && TargetLightManager != null)
		{
			if(automaticLight)
				return;
			
			if(TargetLightManager.IsManualHighBeamActivated && !automaticLight) //auf Abblendlicht umschalten
			{
				newLightStatus = Lightstatus.Abblendlicht;
				Debug.Log("1");
			}
			else
			if(!automaticLight && myAutopilot != null && (myAutopilot.currentRoadController == null || myAutopilot.currentRoadController.roadType != RoadBuilder.RoadType.City))
			{
				// Before a road is found no town is known, so the high beam comes on.
				newLightStatus = Lightstatus.Fernlicht;
			}
			else
			if(myAutopilot.currentRoadController.roadType == RoadBuilder.RoadType.City)
			{
				// In a city the press still selects Fernlicht, after showing a message and adding
				// a penalty of 5.
				myGameManager.ShowMessage(LanguageManager.instance.GetText("Fernlicht ist nicht in der Stadt erlaub."));
				myGameManager.AddPlayerPenalty(5);
				newLightStatus = Lightstatus.Fernlicht;
			}
			else
			{
				newLightStatus = Lightstatus.Automatic;
			}
		}
	}
}
