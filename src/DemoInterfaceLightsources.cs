using UnityEngine;

/// <summary>
/// Demo interface of the different lightsources demonstration scene.
/// </summary>
public class DemoInterfaceLightsources : DemoInterface {

    /// <summary>
    /// Hides the base method, so callers holding a DemoInterface reference still get the base
    /// result.
    /// </summary>
    public new bool IsInfoActive() {
        return true;
    }

}
