/*
 * Sets a left or right indicator flag while the car is inside a trigger tagged for that turn, and
 * clears it on exit. The two flags change independently.
 */
using UnityEngine;

/// <summary>
/// This class can interact with turn signals on the car.
/// </summary>
public class DemoTurnTriggerDetector : MonoBehaviour, ICarSignalsInfo {

    bool indicatorL = false;
    bool indicatorR = false;

    private void OnTriggerEnter(Collider other) {
        switch (other.tag) {
            case "TriggerTurnLeft":
                indicatorL = true;
                break;
            case "TriggerTurnRight":
                indicatorR = true;
                break;
        }
    }

    private void OnTriggerExit(Collider other) {
        switch (other.tag) {
            case "TriggerTurnLeft":
                indicatorL = false;
                break;
            case "TriggerTurnRight":
                indicatorR = false;
                break;
        }
    }

    #region ICarSignal members
    public bool GetIndicatorL() {
        return indicatorL;
    }
    public bool GetIndicatorR() {
        return indicatorR;
    }

    #endregion
    /// <summary>
    /// The brake state is always false here.
    /// </summary>
    public bool GetBrake() {
        return false;
    }
}
