using UnityEngine;

/// <summary>
/// Demo interface of the different lightsources demonstration scene.
/// </summary>
public class DemoInterfaceLightsources : DemoInterface {

    /// <summary>
    /// Overrides the base method, so callers holding a DemoInterface reference get it too.
    /// </summary>
    public override bool IsInfoActive() {
        return true;
    }

}
