/*
 * Moves the demo camera toward the turn side while a turn indicator is on. Target ids 3 and 4 are
 * used for left and right, and the camera returns to id 1 when both indicators are off. These
 * transitions use a fixed animation time of 1.3 s, and the saved time is restored once the target
 * is 0, 1 or 2.
 */
using UnityEngine;

/// <summary>
/// This class lets the camera move towards turn signal.
/// </summary>
public class DemoTurnCamera : MonoBehaviour {
    private const float animationTime = 1.3f;

    public GameObject CarSignalsInfo;
    public CameratorTargetProvider CamTargetProvider;
    public Camerator Cam;
    private ICarSignalsInfo carSignalsInfo;

    private float savedAnimationTime;

    private void Start() {
        carSignalsInfo = CarSignalsInfo.GetComponent(typeof(ICarSignalsInfo)) as ICarSignalsInfo;
        savedAnimationTime = Cam.AnimationTime;
    }

    private void Update() {

        if (CamTargetProvider.Id == 0 || CamTargetProvider.Id == 1 || CamTargetProvider.Id == 2) {
            if (Cam.AnimationTime != savedAnimationTime) {
                Cam.AnimationTime = savedAnimationTime;
            }
        }

        // A left turn view is entered only from id 1 or from the right view (4), and a right turn
        // view only from 1 or from the left view (3). The info view (2) and camera 0 are never
        // interrupted.
        if (carSignalsInfo.GetIndicatorL() || carSignalsInfo.GetIndicatorR()) {
            if (carSignalsInfo.GetIndicatorL()) {
                if (CamTargetProvider.Id == 1 || CamTargetProvider.Id == 4) {
                    Cam.AnimationTime = animationTime;
                    CamTargetProvider.SetId(3, false);
                }
            }
            if (carSignalsInfo.GetIndicatorR()) {
                if (CamTargetProvider.Id == 1 || CamTargetProvider.Id == 3) {
                    Cam.AnimationTime = animationTime;
                    CamTargetProvider.SetId(4, false);
                }
            }
        } else if (CamTargetProvider.Id == 3 || CamTargetProvider.Id == 4) {
            Cam.AnimationTime = animationTime;
            CamTargetProvider.SetId(1, false);
        }
    }
}
