/*
 * Demonstrates matrix LED lighting by moving a car ahead and an oncoming car along z as a slider
 * moves. It passes the same slider value to the car's MatrixLED as its distance. The label shows
 * whether that light is activated.
 */
using UnityEngine;

/// <summary>
/// This is a script to show the matrix led funtionality.
/// 
/// </summary>
public class DemoMatrixLED : MonoBehaviour, ISliderChange, ICarMovementInfo {

    public float AheadTrafficMinZ;
    public float AheadTrafficMaxZ;

    public float OncommingTrafficMinZ;
    public float OncommingTrafficMaxZ;

    public Transform AheadCar;
    public Transform OncommingCar;
    private Vector3 AheadCarPos;
    private Vector3 OncommingCarPos;


    public SharedLightController sharedLightController;
    public Texture2D[] ProfileSequence;

    public UILabel Label;

    private BaseLight mylight;

    public GameObject Car;
    private MatrixLED carMatrixLED;

    /// <summary>
    /// Placing the cars with slider value 0 at start gives the same layout the scene loader
    /// requests with OnSliderChanged(0).
    /// </summary>
    private void Start() {
        Init();
        OnSliderChanged(0);
    }

    /// <summary>
    /// Both fields refer to the MatrixLED component on Car. One is held as BaseLight for the
    /// activation check, the other for setting distance.
    /// </summary>
    private void Init() {
        mylight = (BaseLight) Car.GetComponent(typeof(MatrixLED));
        carMatrixLED = Car.GetComponent<MatrixLED>();
    }

    public void OnSliderChanged(float f) {
        // Initialises here as well, in case a slider call arrives before Start has run.
        if (carMatrixLED == null) {
            Init();
        }
        AheadCarPos = AheadCar.position;
        OncommingCarPos = OncommingCar.position;

        // Lerp clamps f to 0..1. The oncoming car uses 1 - f, so at f = 0 it sits at its maximum z
        // while the car ahead sits at its minimum.
        AheadCarPos.z = Mathf.Lerp(AheadTrafficMinZ, AheadTrafficMaxZ, f);
        OncommingCarPos.z = Mathf.Lerp(OncommingTrafficMinZ, OncommingTrafficMaxZ, 1 - f);

        AheadCar.position = AheadCarPos;
        OncommingCar.position = OncommingCarPos;

        carMatrixLED.distance = f;
    }
    /// <summary>
    /// Draws the end positions in the editor: white boxes at the minimum z, gray boxes at the
    /// maximum, with a larger box for the oncoming car.
    /// </summary>
    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(new Vector3(AheadCar.position.x, AheadCar.position.y, AheadTrafficMinZ), new Vector3(3.5f, 2f, 8.5f));
        Gizmos.DrawWireCube(new Vector3(OncommingCar.position.x, OncommingCar.position.y, OncommingTrafficMinZ), new Vector3(3.5f, 5f, 11f));

        Gizmos.color = Color.gray;
        Gizmos.DrawWireCube(new Vector3(AheadCar.position.x, AheadCar.position.y, AheadTrafficMaxZ), new Vector3(3.5f, 2f, 8.5f));
        Gizmos.DrawWireCube(new Vector3(OncommingCar.position.x, OncommingCar.position.y, OncommingTrafficMaxZ), new Vector3(3.5f, 5f, 11f));

        Gizmos.color = Color.white;
    }

    private void Update() {
        if (Label != null) {
            if (mylight.IsActivated) {
                Label.text = LanguageManager.instance.GetText("Matrix LED aktiviert");
            } else {
                Label.text = LanguageManager.instance.GetText("Halogen");
            }
        }
    }
    /// <summary>
    /// Fixed values: this demo car does not move or steer.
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
