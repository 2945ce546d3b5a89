using UnityEngine;

/// <summary>
/// Demo interface in which the AHDG demonstration scene can access certain parameters.
/// </summary>
public class DemoInterfaceAHDG : DemoInterface {

    public DemoAHDG demoAHDG;
    public override void InitCamerator(Camera cam, GameObject gui) {
        base.InitCamerator(cam, gui);
        // Needs a "Label Licht" object with a UILabel in the loaded GUI.
        demoAHDG.Label = GameObject.Find("Label Licht").GetComponent<UILabel>();
    }

    void OnDestroy() {
    }

}
