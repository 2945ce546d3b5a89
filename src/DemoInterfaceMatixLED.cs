using UnityEngine;

/// <summary>
/// Demo interface in which the matrix LED demonstration scene can access certain parameters.
/// </summary>
public class DemoInterfaceMatixLED : DemoInterface {

    public DemoMatrixLED demoMatrixLED;

    public override void InitCamerator(Camera cam, GameObject gui) {
        base.InitCamerator(cam, gui);
        // Needs a "Label Licht" object with a UILabel in the loaded GUI.
        demoMatrixLED.Label = GameObject.Find("Label Licht").GetComponent<UILabel>();
    }

    void OnDestroy() {
    }

}
