using UnityEngine;

/// <summary>
/// Demo interface in which the AFS demonstration scene can access certain parameters.
/// </summary>

public class DemoInterfaceAFS : DemoInterface {

    public DemoAFS DemoAFS;

    public override void InitCamerator(Camera cam, GameObject gui) {
        base.InitCamerator(cam, gui);
        // Relies on the loaded GUI containing objects with these exact names and UILabel
        // components.
        DemoAFS.ModeLabel = GameObject.Find("Label Licht").GetComponent<UILabel>();
        DemoAFS.TachoLabel = GameObject.Find("Label Speed").GetComponent<UILabel>();
    }

    void OnDestroy() {
    }

}
