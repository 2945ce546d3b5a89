using UnityEngine;

/// <summary>
/// A press opens its panel.
/// </summary>
public class PanelSignalizer : MonoBehaviour
{
	public GameObject panel;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			NGUITools.SetActive(panel, true);
		}
	}
}
