/*
 * Common controller of a demo scene. It forwards slider input to the scene's ISliderChange
 * component, switches camera targets from buttons and toggles the light system between its saved
 * mode and Halogen. It also tracks whether the info view is showing, using the Camerator animation
 * events.
 */
using UnityEngine;

/// <summary>
/// Demo interface in which the different demonstration scenes can access certain parameters.
/// </summary>
public class DemoInterface : MonoBehaviour, IDemo {

    public Camerator Camerator;
    public LightManager LightManager;
    public GameObject SliderChange;
    public GameObject TempGUI;
	
    private CameratorTargetProvider camTargetProvider;
    private CameratorExcluder camExcluder;

    private LightManager.LightSystem savedMode;
    private bool lightSystemActivated = true;
    private bool isInfoActive = true;
    private ISliderChange sliderChange;
	
    private void Awake() {
        sliderChange = SliderChange.GetComponent(typeof(ISliderChange)) as ISliderChange;
        // The temporary GUI stays on only when this object's name matches the loaded level, so a
        // scene opened directly keeps its own controls.
        if (Application.loadedLevelName != gameObject.name) {
            TempGUI.SetActiveRecursively(false);
        }
    }



    private void Start() {
        camTargetProvider = Camerator.GetComponent<CameratorTargetProvider>();
        camExcluder = Camerator.GetComponent<CameratorExcluder>();
        Camerator.AnimationCompleted += new Camerator.AnimationCompletedHandler(CamAnimationCompleted);
        Camerator.AnimationStarted += new Camerator.AnimationStartedHandler(CamAnimationStarted);
    }
    /// <summary>
    /// Fetches the Camerator components itself instead of relying on Start. It then points the
    /// first excluder at the given GUI camera and root.
    /// </summary>
    public virtual void InitCamerator(Camera cam, GameObject gui) {
        camTargetProvider = Camerator.GetComponent<CameratorTargetProvider>();
        camExcluder = Camerator.GetComponent<CameratorExcluder>();

        camExcluder.Excluders[0].Cam = cam;
        camExcluder.Excluders[0].Excluder = gui.transform;
    }


    public void OnCam0ButtonClick() {
        camTargetProvider.SetId(0, true);
    }
    public void OnCam1ButtonClick() {
        camTargetProvider.SetId(1, true);
    }
    public void OnInfoButtonClick() {
        camTargetProvider.SetId(2, true);
    }

    /// <summary>
    /// The system starts activated, so the first click stores the current mode and switches to
    /// Halogen, and the next click restores it.
    /// </summary>
    public void OnLightButtonClick() {
        lightSystemActivated = !lightSystemActivated;
        if (lightSystemActivated) {
            LightManager.Mode = savedMode;
        } else {
            savedMode = LightManager.Mode;
            LightManager.Mode = global::LightManager.LightSystem.Halogen;
        }
    }

    public void OnSliderChanged(float f) {
        if (sliderChange != null) {
            sliderChange.OnSliderChanged(f);
        }
    }


    /// <summary>
    /// Info counts as inactive during every camera move. It becomes active again only when a move
    /// ends on target id 2.
    /// </summary>
    private void CamAnimationStarted() {
        isInfoActive = false;
    }
    private void CamAnimationCompleted() {
        if (camTargetProvider.Id == 2) {
            isInfoActive = true;
        }
    }
    public virtual bool IsInfoActive() {
        return isInfoActive;
    }

}
