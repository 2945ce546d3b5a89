using UnityEngine;

/// <summary>
/// This class is used for demonstrating vehicle adaptive high beam.
/// </summary>
public class DemoVHDG : MonoBehaviour, ISliderChange {

    public float AheadTrafficMinZ;
    public float AheadTrafficMaxZ;
    public Transform AheadCar;
    public VHDG vhdg;

    public void OnSliderChanged(float f) {
        Vector3 v = AheadCar.position;
        // Slider 0 places the car at AheadTrafficMinZ, 1 at AheadTrafficMaxZ.
        v.z = f * (AheadTrafficMaxZ - AheadTrafficMinZ) + AheadTrafficMinZ;
        AheadCar.position = v;
    }
}
