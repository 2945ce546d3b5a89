using UnityEngine;

/// <summary>
/// Demo interface in which the curve light can demonstration scene can access certain parameters.
/// </summary>
public class DemoInterfaceCurveLight : DemoInterface {

    public DemoCurveBender demoCurveBender;

    public override void InitCamerator(Camera cam, GameObject gui) {
        base.InitCamerator(cam, gui);
        // Needs a "Label Licht" object with a UILabel in the loaded GUI.
        demoCurveBender.DegreeLabel = GameObject.Find("Label Licht").GetComponent<UILabel>();
    }

    void OnDestroy() {
    }

}
