/*
 * Drives a demo car forward at a speed set by a slider, turning its wheels and filling a speed
 * label and a light mode label. OnSliderChanged sets the target speed, and Update eases toward it,
 * converts it to a distance for this frame and rolls the wheels. Other scripts read the motion
 * through the ICarMovementInfo getters.
 */
using UnityEngine;


/// <summary>
/// This is a script for demonstrating the afs. It movees the Vehicle forward.
/// </summary>
public class DemoAFS : MonoBehaviour, ISliderChange, ICarMovementInfo {

    public const float METERS_TO_UNITY = 2f;//Metes in unit. This also has influence on the steering modells. 1 m equals Unity2f units.

    public CameratorTargetProvider CamTargetProvider;
    public float Velocity_kmh = 10;
    public float VelocityMin = 10;
    public float VelocityMax = 300;

    public GameObject[] Wheels;
    private float d = 0;
    private float rot = 0;

    private float vel;
    private float vel_kmh;
    public UILabel TachoLabel;
    public UILabel ModeLabel;
    public AFS MainCarAFS;
	
    private Quaternion[] wheelOriginalRotation = null;

    private float smoothVelocity;

    /// <summary>
    /// Keeps each wheel's starting local rotation so Update can add the rolling angle on top of it
    /// rather than replace the modelled orientation.
    /// </summary>
    private void Start() {
        wheelOriginalRotation = new Quaternion[Wheels.Length];
        for (int i = 0; i < Wheels.Length; i++) {
            wheelOriginalRotation[i] = Wheels[i].transform.localRotation;
        }
    }


	private void Update () {
        // While the camera target id is 2 the car eases to a stop. Otherwise the target is clamped
        // and approached, changing by at most 100 km/h per second.
        if (CamTargetProvider.Id == 2) {
            vel_kmh = Mathf.SmoothDamp(vel_kmh, 0, ref smoothVelocity, 0.2f);
        } else {
            Velocity_kmh = Mathf.Clamp(Velocity_kmh, VelocityMin, VelocityMax);
            vel_kmh = Mathf.SmoothDamp(vel_kmh, Velocity_kmh, ref smoothVelocity, 0.1f, 100f);
        }
        // Converts km/h to Unity units for this frame: 36 km/h is 10 m/s, which times 2 gives 20
        // units per second, then times deltaTime.
        vel = vel_kmh / 3.6f * METERS_TO_UNITY * Time.deltaTime;

        // rot is kept in radians and turned into degrees only when it is applied to the wheels.
        rot += vel / 4.021239f;

        for (int i = 0; i < Wheels.Length; i++) {
            Wheels[i].transform.localRotation = wheelOriginalRotation[i] * Quaternion.Euler(rot * Mathf.Rad2Deg, 0, 0);
        }

        d += vel;

        if (ModeLabel != null) {
            if (MainCarAFS.IsActivated) {
                ModeLabel.text = LanguageManager.instance.GetText(MainCarAFS.ModeName);
            } else {
                ModeLabel.text = LanguageManager.instance.GetText("Halogen");
            }
        }
        if (TachoLabel != null) {
            TachoLabel.text = string.Format("{0:0} km/h", GetVelocityMagnitude());
        }
	}

    void OnDestroy() {
        if (ModeLabel != null) {
            ModeLabel.text = string.Empty;
        }
        if (TachoLabel != null) {
            TachoLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Maps slider values 0..1 linearly onto VelocityMin..VelocityMax; with 10 and 300, f = 0.5
    /// gives 155 km/h.
    /// </summary>
    public void OnSliderChanged(float f) {
        Velocity_kmh = VelocityMin + f * (VelocityMax - VelocityMin);
    }

    /// <summary>
    /// vel is the distance covered in the current frame, not a per-second rate, while
    /// GetVelocityMagnitude reports km/h.
    /// </summary>
    public Vector3 GetVelocity() {
        return new Vector3(0, 0, vel);
    }
    public float GetVelocityMagnitude() {
        return vel_kmh;
    }
    public float GetSteeringAngle() {
        return 0;
    }

}
