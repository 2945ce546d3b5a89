/*
 * Moves a car along an iTween path to a position set by a slider or by a looping tween, then
 * steers and rolls its wheels and reports its indicators. Update samples three points one car
 * length apart: the car's own place, a place behind it and a place ahead. It uses them to place
 * the car and two helper transforms, aim the front wheels and turn the rear wheels. It also moves
 * the camera target ahead of the car. The label shows the indicator state of the object given as
 * CarSignalsInfo, not this script's own flags.
 */
using UnityEngine;


/// <summary>
/// This is a script for demonstrating turn lights. The car turns ahead.
/// </summary>
public class DemoTween : MonoBehaviour, ISliderChange, ICarMovementInfo, ICarSignalsInfo {

    public bool AutoTween;
    public float AutoTweenTime;
    public float Value;
    public iTweenPath TweenPath;
    public float CarLengthOrSo;
    public GameObject[] FrontWheels;
    public GameObject[] RearWheels;
    public float CamDistance;
    public GameObject CamTarget;

    public Camerator Cam;
    public CameratorTargetProvider CamTargetProvider;

    public UILabel Label;
    public GameObject CarSignalsInfo;
    public ICarSignalsInfo carSignalsInfo;
    public TurnLight turnLight;

    private Vector3[] nodes;
    private float frontWheelRot = 0;
    private float sampleStep = 0;

    private Vector3 velocity;
    private Vector3 oldPos;
    private float oldValue;

    private float targetValue;
    private float valueVelocity;

    private GameObject blankGameObject1;
    private GameObject blankGameObject2;
    private Transform prevTransform;
    private Transform nextTransform;

    private Vector3[] rearWheelXAxis;

    bool indicatorL = false;
    bool indicatorR = false;
	


    /// <summary>
    /// The two blank children serve as the car's pose one step behind and one step ahead. The front
    /// wheels aim through the one ahead.
    /// </summary>
    private void Start() {
        carSignalsInfo =(ICarSignalsInfo) CarSignalsInfo.GetComponent(typeof(ICarSignalsInfo));
        nodes = iTweenPath.GetPath(TweenPath.pathName);

        blankGameObject1 = new GameObject("demoBlank1");
        prevTransform = blankGameObject1.transform;
        prevTransform.parent = this.transform;

        blankGameObject2 = new GameObject("demoBlank2");
        nextTransform = blankGameObject2.transform;
        nextTransform.parent = this.transform;

        indicatorL = indicatorR = false;

        if (AutoTween) {
            // The looping tween passes through OnSliderChanged, so it gets the same clamp and the
            // same 0.8 scale as the slider.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to" , 1, "time", AutoTweenTime, "delay", 0, "onupdate", "OnDemoTweenUpdateValue", "loopType", iTween.LoopType.loop));
        }

        // Adds an axis parent for each rear wheel, as in the curve demo, so rolling rotates the
        // axis and not the wheel's own orientation.
        rearWheelXAxis = new Vector3[RearWheels.Length];
        for (int i = 0; i < RearWheels.Length; i++) {
            GameObject g = new GameObject(RearWheels[i].name + "_axis");
            g.transform.parent = RearWheels[i].transform.parent;
            g.transform.localPosition = RearWheels[i].transform.localPosition;
            RearWheels[i].transform.parent = g.transform;
            RearWheels[i].transform.localPosition = new Vector3();
            rearWheelXAxis[i] = RearWheels[i].transform.TransformDirection(new Vector3(1, 0, 0));

        }
    }
    private void Update() {
        // Position and wheels stay frozen while the camera is animating.
        if (Cam.IsAnimating) {
            return;
        }

        Value = Mathf.SmoothDamp(Value, targetValue, ref valueVelocity, 0.1f, 1f);

        // sampleStep is one car length as a fraction of the path; a length of 4 on a path of 200
        // gives 0.02.
        sampleStep = CarLengthOrSo / iTween.PathLength(nodes);

        Vector3[] f = new Vector3[6];//speichert in einem array jeweils Position und naechste position auf dem weg der kurve

        // The car's own sample is clamped so that the point one step ahead stays within 0..1.
        float v = Mathf.Clamp(Value, 0, 1 - sampleStep);
        f[0] = iTween.PointOnPath(nodes, v);
        f[1] = iTween.PointOnPath(nodes, v + sampleStep);

        v = Mathf.Clamp(Value - sampleStep, 0, 1);
        f[2] = iTween.PointOnPath(nodes, v);
        f[3] = iTween.PointOnPath(nodes, v + sampleStep);

        v = Mathf.Clamp(Value + sampleStep, 0, 1);
        f[4] = iTween.PointOnPath(nodes, v);
        f[5] = iTween.PointOnPath(nodes, v + sampleStep);


        transform.position = f[0];
        transform.rotation = Quaternion.LookRotation(f[1] - f[0]);

        prevTransform.position = f[2];
        prevTransform.rotation = Quaternion.LookRotation(f[3] - f[2]);

        nextTransform.position = f[4];
        nextTransform.rotation = Quaternion.LookRotation(f[5] - f[4]);

        if (!Cam.IsAnimating) {
            CamTarget.transform.position = iTween.PointOnPath(nodes, v + CamDistance);
        }

        if (CamTargetProvider.Id == 1 && !Cam.IsAnimating) {
            Cam.Target = CamTarget.transform;
            Cam.Force();
        }

        // velocity is the difference between the current position and the one a step behind, so it
        // covers one sample step.
        velocity = f[0] - f[2];
        // Scales that difference by the change in Value since the last frame to get this frame's
        // distance, then converts it to degrees of roll. The sign follows the direction in which
        // Value moved.
        float vFrontRot = Vector3.Magnitude(velocity * (oldValue - Value) / sampleStep) / 4.021239f * 360f;
        frontWheelRot += vFrontRot * (oldValue < Value ? 1 : -1);

        for (int i = 0; i < FrontWheels.Length; i++) {
            // Each front wheel looks toward the point where its own local position would be on the
            // car placed one step ahead. This turns the wheels into the curve.
            FrontWheels[i].transform.rotation = Quaternion.LookRotation(nextTransform.TransformPoint(FrontWheels[i].transform.localPosition) - FrontWheels[i].transform.position);
        }

        for (int i = 0; i < RearWheels.Length; i++) {
            RearWheels[i].transform.parent.localRotation = Quaternion.AngleAxis(frontWheelRot, new Vector3(1, 0, 0));
        }

		

        // Saved only after the roll has been computed, so the next frame measures its own change.
        oldValue = Value;

        if (Label != null) {
            if (turnLight.IsActivated) {
                if (carSignalsInfo.GetIndicatorL()) {
                    Label.text = LanguageManager.instance.GetText("Abbiegevorgang links");
                } else if (carSignalsInfo.GetIndicatorR()) {
                    Label.text = LanguageManager.instance.GetText("Abbiegevorgang rechts");
                } else {
                    Label.text = string.Empty;
                }
            } else {
                Label.text = LanguageManager.instance.GetText("Halogen");
            }
        }
    }

    /// <summary>
    /// Clamps to 0..1 and scales by 0.8; f = 1 gives a target of 0.8, so the car never reaches the
    /// end of the path.
    /// </summary>
    public void OnSliderChanged(float f) {
        targetValue = Mathf.Clamp(f, 0, 1) * .8f;
    }

    private void OnDemoTweenUpdateValue(float f) {
        OnSliderChanged(f);
    }

    public float GetVelocityMagnitude() {
        return Vector3.Magnitude(GetVelocity());
    }

    /// <summary>
    /// Divides the one-step difference by the frame time.
    /// </summary>
    public Vector3 GetVelocity() {
        return velocity / Time.deltaTime;
    }

    /// <summary>
    /// Angle between the car's forward axis and the first front wheel's x axis, minus 90. A wheel
    /// whose axis is perpendicular to the car reports 0.
    /// </summary>
    public float GetSteeringAngle() {
        return Vector3.Angle(transform.TransformPoint(new Vector3(0, 0, 1)) - transform.position, FrontWheels[0].transform.TransformPoint(new Vector3(1, 0, 0)) - FrontWheels[0].transform.position) - 90;
    }

    #region ICarSignalsInfo Members

    public bool GetIndicatorL() {
        return indicatorL;
    }

    public bool GetIndicatorR() {
        return indicatorR;
    }

    public bool GetBrake() {
        return false;
    }
    #endregion

    private void OnTriggerEnter(Collider other) {
        switch (other.tag) {
            case "TriggerTurnRight":
                indicatorR = true;
                break;
            case "TriggerTurnLeft":
                indicatorL = true;
                break;
        }
    }
    /// <summary>
    /// Leaving either turn trigger clears both flags, not only the one that trigger set.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        if (other.tag == "TriggerTurnRight" || other.tag == "TriggerTurnLeft") {
            indicatorL = indicatorR = false;
        }
    }
}
