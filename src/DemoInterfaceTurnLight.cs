using UnityEngine;

/// <summary>
/// Demo interface in which the turn light demonstration scene can access certain parameters.
/// </summary>
public class DemoInterfaceTurnLight : DemoInterface {

    public DemoTween demoTween;
    public override void InitCamerator(Camera cam, GameObject gui) {
        base.InitCamerator(cam, gui);
        // Needs a "Label Licht" object with a UILabel in the loaded GUI.
        demoTween.Label = GameObject.Find("Label Licht").GetComponent<UILabel>();
    }

    void OnDestroy() {
    }

}
