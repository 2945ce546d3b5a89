/*
 * Shows adaptive high beam by sliding a car ahead and an oncoming car along z in opposite
 * directions as a slider moves. Update smooths toward the slider value, places both cars and
 * labels the light state. The car's light component is fetched once in Start as either VHDG or
 * AHDG.
 */
using UnityEngine;

/// <summary>
/// This is a script for demonstrating the adaptive high beam and vehicle adaptive high beam. Depending on another vehicle the high beem is adapted.
/// </summary>
public class DemoAHDG : MonoBehaviour, ISliderChange, ICarMovementInfo {

    private const string TWEEN_DEMO_AHDG = "demoTweenAhdg";

    public Transform AheadCar;
    public float AheadTrafficMinZ;
    public float AheadTrafficMaxZ;

    public Transform OncomingCar;
    public float OncomingTrafficMinZ;
    public float OncomingTrafficMaxZ;

    public UILabel Label;

    public GameObject Car;

    public bool isVHDG = false;

    private BaseLight light;
    /// <summary>
    /// 0 puts the car ahead at its minimum z and the oncoming car at its maximum z; 1 reverses
    /// this.
    /// </summary>
    private float value;//a value between 0 and 1 showing where the other car starts
    private float targetValue;

    private float valueVelocity;

    public void OnSliderChanged(float f) {
        targetValue = f;
    }
    private void Start() {
        // isVHDG decides which component type is fetched. Both types are used only through
        // BaseLight.
        light = (BaseLight) Car.GetComponent(isVHDG ? typeof(VHDG) : typeof(AHDG));
    }
    void Update() {
        // Moves toward the slider target at no more than 1 unit per second, so the cars glide
        // instead of jumping.
        value = Mathf.SmoothDamp(value, targetValue, ref valueVelocity, 0.1f, 1f);

        Vector3 v = AheadCar.position;
        v.z = value * (AheadTrafficMaxZ - AheadTrafficMinZ) + AheadTrafficMinZ;
        AheadCar.position = v;

        v = OncomingCar.position;
        // Uses 1 - value, so the cars move in opposite directions. With value 0.25 and a range of
        // 0..100, the car ahead sits at 25 and the oncoming car at 75.
        v.z = (1 - value) * (OncomingTrafficMaxZ - OncomingTrafficMinZ) + OncomingTrafficMinZ;
        OncomingCar.position = v;

        if (Label != null) {

            if (light.IsActivated && isVHDG) {
                if (value < 0.47) {
                    Label.text = LanguageManager.instance.GetText("Blendfreies Fernlicht aktiviert");
                } else if (value < 0.85) {
                    Label.text = LanguageManager.instance.GetText("Blendfreies Fernlicht aktiviert");
                } else {
                    Label.text = LanguageManager.instance.GetText("Blendfreies Fernlicht aktiviert");
                }
            } else if (light.IsActivated) {
                Label.text = LanguageManager.instance.GetText("Adaptive Hell-Dunkel-Grenze aktiviert");
            } else {
                Label.text = LanguageManager.instance.GetText("Halogen");
            }

        }
    }
    /// <summary>
    /// Returns a fixed forward direction and a fixed magnitude of 300, since this demo car does not
    /// move.
    /// </summary>
    public Vector3 GetVelocity() {
        return Vector3.forward;
    }
    public float GetVelocityMagnitude() {
        return 300;
    }
    public float GetSteeringAngle() {
        return 0;
    }
}
