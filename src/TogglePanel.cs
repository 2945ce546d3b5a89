/*
 * Opens or closes the assigned panel on release, as set by Function.
 */
using UnityEngine;

public class TogglePanel : MonoBehaviour
{
	public UIPanel panel;
	
	public enum Function
	{
		Open, Close
	}

	public Function function;

	private GameObject uiObject;

	// Use this for initialization
	void Start ()
	{
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnPress(bool isPressed)
	{
		// With no panel assigned, presses do nothing, and only the release acts.
		if(panel != null && !isPressed)
		{
			switch(function)
			{
				case Function.Open: OpenPanel(); break;
				case Function.Close: ClosePanel(); break;
			}
		}
	}
		
	private void ClosePanel()
	{
		NGUITools.SetActive(panel.gameObject, false);
	}
	
	private void OpenPanel()
	{
		NGUITools.SetActive(panel.gameObject, true);
	}
}
