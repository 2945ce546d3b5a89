/*
 * Sets the required UIPanel's clip range at start to the stored HD or SD value, chosen by
 * ResolutionSwitch.IsHD.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class ResolutionSwitchPanel : MonoBehaviour
{
	bool HDRes;
	UIPanel myPannel;
	
	public Vector4 hdSettings;
	public Vector4 sdSettings;
	
	// Use this for initialization
	void Start ()
	{
		HDRes = ResolutionSwitch.IsHD();
	
		myPannel = this.GetComponent<UIPanel>();
		
		if(HDRes == true)
		{
			myPannel.clipRange = hdSettings;
		}
		else
		{
			myPannel.clipRange = sdSettings;
		}
	}
	
	/// <summary>
	/// These editor menu commands copy the panel's current clip range into the HD or SD setting.
	/// </summary>
	[ContextMenu ("GetFormPanel HD")]
	void GetFormPanelHD()
	{
		myPannel = this.GetComponent<UIPanel>();
						
		hdSettings = myPannel.clipRange;
	}
	
	[ContextMenu ("GetFormPanel SD")]
	void GetFormPanelSD()
	{
		if(myPannel == null)
			myPannel = this.GetComponent<UIPanel>();
						
		sdSettings = myPannel.clipRange;
	}
}
