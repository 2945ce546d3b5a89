/*
 * Loads demo scenes and relays the demo GUI's buttons and slider to the DemoInterface of the scene
 * that is currently set up. When another SceneLoader has a light system requested, LoadScene opens
 * that system's demo instead of the given name.
 */
using UnityEngine;

/// <summary>
/// This class is used to load and show the different demonstration scenes.
/// </summary>
public class DemoSceneLoader : SceneLoader, IDemo {

    public GameObject DemoGUI;

    private DemoInterface currentDemo;

    /// <summary>
    /// A sub scene without a DemoInterface leaves currentDemo null, and every forwarded call then
    /// does nothing. Otherwise the demo gets the GUI camera and root, and its slider is reset to 0.
    /// </summary>
    public override void SetupSubScene(SceneRoot subroot) {
        base.SetupSubScene(subroot);
        currentDemo = subroot.GetComponent<DemoInterface>();

        if (currentDemo == null) {
            return;
        }

        currentDemo.InitCamerator(DemoGUI.GetComponentInChildren<Camera>(), DemoGUI);
        currentDemo.OnSliderChanged(0);

    }

    public override void LoadScene(string name) {
        bool isloaded = true;

        // A light system asked for from the race or the light choice opens its demo instead.
        foreach (SceneLoader loader in FindSceneObjectsOfType(typeof(SceneLoader))) {
            // Each request is used once and then cleared. If several loaders hold one, the last
            // one found decides the name.
            if (loader.targetView != LightManager.LightSystem.None) {
                name = DemoName(loader.targetView);
                loader.targetView = LightManager.LightSystem.None;
            }
        }

        // If no "Demo GUI start" object exists, the scene loads at once. Otherwise that object is
        // destroyed. Unity delays destruction until the end of the frame, so the next Find still
        // returns it and the loop ends after one pass.
        while (isloaded) {

            GameObject g = null;
            if (GameObject.Find("Demo GUI start") != null) {
                g = GameObject.Find("Demo GUI start");

            }

            if (GameObject.Find("Demo GUI start") == null) {
                base.LoadScene(name);
                return;
            }

            Destroy(g);

            if (GameObject.Find("Demo GUI start").gameObject != null) {
                isloaded = false;
            }
        }


        base.LoadScene(name);
    }



    /// <summary>
    /// Light systems without a case here, including None, fall back to the light sources demo.
    /// </summary>
    private static string DemoName(LightManager.LightSystem system) {
        switch (system) {
            case LightManager.LightSystem.TurnLight: return "Demo - turn light";
            case LightManager.LightSystem.CurveLight: return "Demo - curve light";
            case LightManager.LightSystem.AFS: return "Demo - AFS";
            case LightManager.LightSystem.aHDG: return "Demo - aHDG";
            case LightManager.LightSystem.vHDG: return "Demo - vHDG";
            default: return "Demo GUI Lichtquellen";
        }
    }

    public void OnCam0ButtonClick() {
        if (currentDemo != null) {
            currentDemo.OnCam0ButtonClick();
        }
    }
    public void OnCam1ButtonClick() {
        if (currentDemo != null) {
            currentDemo.OnCam1ButtonClick();
        }
    }

    public void OnLightButtonClick() {
        if (currentDemo != null) {
            currentDemo.OnLightButtonClick();
        }
    }
    public void OnInfoButtonClick() {
        if (currentDemo != null) {
            currentDemo.OnInfoButtonClick();
        }
    }

    public void OnSliderChanged(float f) {
        if (currentDemo != null) {
            currentDemo.OnSliderChanged(f);
        }
    }

    /// <summary>
    /// Reports false when no demo is set up.
    /// </summary>
    public bool IsInfoActive() {
        if (currentDemo != null) {
            return currentDemo.IsInfoActive();
        }
        return false;
    }
}
