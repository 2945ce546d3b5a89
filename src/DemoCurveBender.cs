/*
 * Demonstrates a curve light by bending a road to an angle set by a slider while the car's wheels
 * steer and roll. Start puts each rolling wheel under a new axis object. Update then smooths speed
 * and angle, passes the angle to the Bend, steers the front wheels, spins the axes and updates the
 * label. Other scripts read the light steering angle and the speed through ICarMovementInfo.
 */
using UnityEngine;

/// <summary>
/// This is script for demonstrating the curve light. 
/// </summary>
public class DemoCurveBender : MonoBehaviour, ISliderChange, ICarMovementInfo {

    private const float METERS_TO_UNITY = 2f;

    public CameratorTargetProvider CamTargetProvider;
    public Bend Curve;
    public GameObject[] FrontWheels;
    public float MaxAngle;
    public float Angle;
    public float SteeringFactor;
    public float LightSteeringFactor;

    private float steeringAngle;
    private float lightSteeringAngle;
    public GameObject Road;
    public GameObject Grass;
    public GameObject[] Wheels;
    public UILabel DegreeLabel;
    public CurveLight curveLight;

    private float rot = 0;
    private float d = 0;
    private float velocity_kmh = 50;
    private float currentVelocity_kmh = 0;
    private float velocityVelocity;

    private float targetAngle = 0;

    private float angleVelocity = 0;

    private Vector3[] rearWheelXAxis;
    public Transform backdrop;
    /// <summary>
    /// Adds an empty axis object in each wheel's place and moves the wheel under it at zero offset.
    /// Rolling is then applied to the axis, and the wheel's own local rotation stays untouched.
    /// </summary>
    void Start() {
        rearWheelXAxis = new Vector3[Wheels.Length];
        for (int i = 0; i < Wheels.Length; i++) {
            GameObject axis = new GameObject(Wheels[i].name + "_axis");
            axis.transform.parent = Wheels[i].transform.parent;
            axis.transform.localPosition = Wheels[i].transform.localPosition;
            Wheels[i].transform.parent = axis.transform;
            Wheels[i].transform.localPosition = new Vector3();
            rearWheelXAxis[i] = Wheels[i].transform.TransformDirection(new Vector3(1, 0, 0));

        }
    }
	private void Update() {

        // In the camera view with id 2 the car slows to zero; otherwise it returns to the fixed 50
        // km/h.
        if (CamTargetProvider.Id == 2) {
            currentVelocity_kmh = Mathf.SmoothDamp(currentVelocity_kmh, 0, ref velocityVelocity, 0.1f, 2000);
        } else {
            currentVelocity_kmh = Mathf.SmoothDamp(currentVelocity_kmh, velocity_kmh, ref velocityVelocity, 0.1f, 2000);
        }

        Angle = Mathf.SmoothDamp(Angle, targetAngle, ref angleVelocity, 0.1f, 2000);

        // Keeps the bend angle at least 0.1 in size. Mathf.Sign(0) is 1, so an angle of exactly
        // zero becomes 0.1.
        if (Mathf.Abs(Angle) < 0.1f) {
            Angle = 0.1f * Mathf.Sign(Angle);
        }

        Curve.angle = Angle;
        steeringAngle = Angle * SteeringFactor;
        // The wheels and the reported light angle scale the same road angle by separate factors.
        lightSteeringAngle = Angle * LightSteeringFactor;

        foreach (GameObject wheel in FrontWheels) {
            wheel.transform.localRotation = Quaternion.Euler(0, steeringAngle, 0);
        }
        float vel = currentVelocity_kmh / 3.6f * METERS_TO_UNITY * Time.deltaTime;

        // rot is kept in degrees here, since Rad2Deg is applied to each increment.
        rot += vel / 4.021239f * Mathf.Rad2Deg;

        for (int i = 0; i < Wheels.Length; i++) {
            Wheels[i].transform.parent.localRotation = Quaternion.AngleAxis(rot, new Vector3(1, 0, 0));
        }
        d += vel;

        SetLabelText();
    }
    
    /// <summary>
    /// Rounds the wheel steering angle to whole degrees. A negative value is labelled with the
    /// left-curve text and a positive one with the right-curve text, for example "12° ...".
    /// </summary>
    private void SetLabelText() {
        int steering = Mathf.RoundToInt(steeringAngle);
        string text = null;

        if (curveLight.IsActivated) {
            if (steering < 0) {
                text = LanguageManager.instance.GetText("Linkskurve");
            } else if (steering > 0) {
                text = LanguageManager.instance.GetText("Rechtskurve");
            } else {
                text = LanguageManager.instance.GetText("Gerade");
            }
            DegreeLabel.text = string.Format("{0}° {1}", Mathf.Abs(steering), text);
        } else {
            DegreeLabel.text = LanguageManager.instance.GetText("Halogen");
        }
    }
    /// <summary>
    /// Centres the slider and negates it. With MaxAngle 30, f = 0.75 gives (0.25 × 60) = 15, which
    /// is then negated to -15. f = 0 gives +30.
    /// </summary>
    public void OnSliderChanged(float f) {
        targetAngle = -Mathf.Clamp((f - 0.5f) * MaxAngle * 2, -MaxAngle, MaxAngle);
    }

    #region ICarMovementInfo Members

    /// <summary>
    /// Returns a zero vector; only the speed and the light steering angle carry information here.
    /// </summary>
    public Vector3 GetVelocity() {
        return new Vector3();
    }
    public float GetVelocityMagnitude() {
        return currentVelocity_kmh;
    }

    public float GetSteeringAngle() {
        // Reports the light angle, Angle × LightSteeringFactor, not the angle of the front wheels.
        return lightSteeringAngle;
    }

    #endregion

    #region ICarSignalsInfo Members

    public bool GetIndicatorL() {
        return false;
    }
    public bool GetIndicatorR() {
        return false;
    }
    #endregion
}
