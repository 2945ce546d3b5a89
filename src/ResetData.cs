/*
 * Shows a confirmation overlay when pressed. Confirming writes the reset values into PlayerPrefs,
 * deletes the saved control mode, fires ResetDataConfirm, hides the overlay and refreshes
 * GameState; rejecting only hides the overlay.
 */
using UnityEngine;

public class ResetData : MonoBehaviour
{
	public int starsAfterReset = 5;
	public int pointsAfterReset;
	public int trophiesAfterReset;
	public int levelAfterReset = 1;
	int unlockedLevelReset = 1;

	public GameObject uiObject;

	public static event ResetDataEventHandler ResetDataConfirm;

	// Use this for initialization
	void Start ()
	{
		// Hiding the overlay at start means it appears only after a press.
		HideOverlay();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnPress (bool isPressed)
	{
		NGUITools.SetActive(uiObject, true);
	}

	public void Confirm ()
	{
Debug.Log("ET1");

		PlayerPrefs.SetInt("stars", starsAfterReset);
		PlayerPrefs.SetInt("points", pointsAfterReset);
		PlayerPrefs.SetInt("level", levelAfterReset);
		PlayerPrefs.SetInt("trophies", trophiesAfterReset);
		PlayerPrefs.SetInt("unlockedLevel", unlockedLevelReset);

		PlayerPrefs.DeleteKey("ControlMode");
Debug.Log("ET2");

		// Checked for null because invoking an event with no subscribers would throw.
		if (ResetDataConfirm != null)
			ResetDataConfirm();

Debug.Log("ET3");

		HideOverlay();

Debug.Log("ET4");
		GameState.instance.Refresh();
Debug.Log("ET5");
	}

	public void Reject ()
	{
		HideOverlay();
	}

	void HideOverlay ()
	{
		NGUITools.SetActive(uiObject, false);
	}
}
