/*
 * Shows either the HD or the SD set of objects under a UI panel, chosen when the component is
 * enabled by comparing screen height and dpi against shared static limits. OnEnable reads the
 * draggable panel and the HD flag, then starts Seststate. Seststate hides both sets, waits,
 * reveals the chosen set with an alpha fade through SetStateRecursively, and resets the vertical
 * scroll bars. When updateContinuous is set, Update reapplies the same choice every frame without
 * fades.
 */
using UnityEngine;
using System.Collections;


public class ResolutionSwitch : MonoBehaviour
{
	UIDraggablePanel myDraggablePanel;
	public GameObject[] hdObject;
	public GameObject[] sdObject;
	
	bool HDRes;
	
	public bool scrollSD = true;
	public bool scrollHD = false;
	
	/// <summary>
	/// These are static, so every instance and ResolutionSwitchPanel share them, and IsHD needs
	/// both limits to be met.
	/// </summary>
	public static int hdRresHight = 700; //based on fullscreen Heigt
	public static int hdRresDpi = 120;
	public bool updateContinuous = false;
	
	private float tweentime = 0.5f;
	
	void OnEnable()
	{
		myDraggablePanel = this.GetComponent<UIDraggablePanel>();
		HDRes = IsHD();	
		StartCoroutine(Seststate());
	}
	
 	/// <summary>
 	/// Example: a 768 pixel high screen at 96 dpi passes the height test but fails the dpi test, so
 	/// it counts as SD.
 	/// </summary>
 	public static bool IsHD()
	{
        if(Screen.height >= hdRresHight && Screen.dpi >= hdRresDpi)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	 
	
	IEnumerator Seststate()
	{
		foreach(GameObject thisgo in hdObject)
		{
			if(thisgo != null)
				SetStateRecursively(thisgo, false);
		}
		foreach(GameObject thisgo in sdObject)
		{
			if(thisgo != null)
				SetStateRecursively(thisgo, false);
		}
		
		// Yields before revealing, so the reveal and its fades start after the hiding pass.
		yield return new WaitForSeconds(0.0f);
			
		
		if(HDRes) //if ist hd
		{
			if(myDraggablePanel != null)
				myDraggablePanel.enabled = scrollHD;
			
			foreach(GameObject thisGo in hdObject)
			{
				if(thisGo != null)
					SetStateRecursively(thisGo, true);
			}
			foreach(GameObject thisGo in sdObject)
			{
				if(thisGo != null)
					thisGo.SetActiveRecursively(false);
			}
		}	
		else //if ist sd 
		{
			if(myDraggablePanel != null)
				myDraggablePanel.enabled = scrollSD;
		
			foreach(GameObject thisGo in sdObject)
			{
				if(thisGo != null)
					SetStateRecursively(thisGo, true);
			}
			foreach(GameObject thisGo in hdObject)
			{
				if(thisGo != null)
					thisGo.SetActive(false);
			}
		}
		
		// With no panel on this object, the scroll bars of child panels are reset instead, and
		// UpdateScrollbars is not called for them.
		if(this.GetComponent<UIDraggablePanel>())
		{
			UIDraggablePanel thisUIDraggablePanel = this.GetComponent<UIDraggablePanel>();
			
			thisUIDraggablePanel.UpdateScrollbars(true);
			
			if(thisUIDraggablePanel.verticalScrollBar != null)
			{
				// The bar shows only when it is set to always show or when the content can scroll
				// vertically.
				thisUIDraggablePanel.verticalScrollBar.alpha = 
				(thisUIDraggablePanel.showScrollBars == UIDraggablePanel.ShowCondition.Always || thisUIDraggablePanel.shouldMoveVertically) ? 1f : 0f;
				
				thisUIDraggablePanel.verticalScrollBar.scrollValue = 0f; //set scrollpos to zerroo!
			}
		}
		else
		{
			foreach(UIDraggablePanel myPannel in this.GetComponentsInChildren<UIDraggablePanel>())
			{
				if(myPannel.verticalScrollBar != null)
				{
					myPannel.verticalScrollBar.alpha = 
						(myPannel.showScrollBars == UIDraggablePanel.ShowCondition.Always || myPannel.shouldMoveVertically) ? 1f : 0f;
					
					myPannel.verticalScrollBar.scrollValue = 0f; //set scrollpos to zerroo!
				}
			}				
		}
	}				
		
	

	/// <summary>
	/// On true, activates the object and fades its widget from 0 to 1 over tweentime, skipping
	/// objects that have a Pulse. On false, it only zeroes widget alpha and leaves the object
	/// active. Either way it recurses through all children.
	/// </summary>
	void SetStateRecursively(GameObject targetGo, bool status) {
		if(status == true)
		{
			targetGo.active = true;
	        if(targetGo.GetComponent<UIWidget>() && !targetGo.GetComponent<Pulse>())
			{
				TweenAlpha thisFade = TweenAlpha.Begin(targetGo, tweentime, 1f);
				thisFade.from = 0;						
			}
		}
		else
		{
			if(targetGo.GetComponent<UIWidget>())
	        	targetGo.GetComponent<UIWidget>().alpha = 0f;
		}
		
        if (targetGo.transform.childCount > 0)
        {
            for (int i = 0; i < targetGo.transform.childCount; i++)
            {
                SetStateRecursively(targetGo.transform.GetChild(i).gameObject, status);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
	{
		//update dynamic // is only for scene GUI
		if(updateContinuous)
		{
			// HDRes is the value read in OnEnable and is not measured again here.
			if(HDRes) //if ist hd
			{
				if(myDraggablePanel != null)
					myDraggablePanel.enabled = scrollHD;
				
				foreach(GameObject thisGo in hdObject)
				{
					if(thisGo != null)
						thisGo.SetActiveRecursively(true);
				}
				foreach(GameObject thisGo in sdObject)
				{
					if(thisGo != null)
						thisGo.SetActiveRecursively(false);
				}
			}	
			else //if ist sd 
			{
				if(myDraggablePanel != null)
					myDraggablePanel.enabled = scrollSD;
			
				foreach(GameObject thisGo in sdObject)
				{
					if(thisGo != null)
						thisGo.SetActiveRecursively(true);
				}
				
				foreach(GameObject thisGo in hdObject)
				{
					if(thisGo != null)
						thisGo.SetActiveRecursively(false);
				}
			}
		}	
	}
}
