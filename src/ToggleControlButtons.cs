using UnityEngine;

public class ToggleControlButtons : MonoBehaviour {

    public UIButton leftControl;
    public UIButton rightControl;

	// Use this for initialization
	void Start () {
        // Touch is the default mode. Only the stored value "Neigung" hides the buttons.
        if (PlayerPrefs.GetString("ControlMode", "Touch") == "Neigung")
        {
            // The buttons are only hidden once, at start. Changing the mode later has no effect
            // until the next load.
            leftControl.gameObject.SetActiveRecursively(false);
            rightControl.gameObject.SetActiveRecursively(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
