/*
 * Lets the player steer and brake a car that an Autopilot component otherwise drives. Tilt in
 * FixedUpdate, and the arrow keys or public steering and brake methods, pass overrides to the
 * autopilot. Each frame Update also tracks the RoadController under the car by raycast, turns the
 * autopilot's new-segment flag into points and progress on GameManager, and watches for a braked
 * stop long enough to count as defensive driving. Leaving the road hands control to a capped
 * autopilot for four seconds, and ResetCar puts the car back on a waypoint with physics briefly
 * paused.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    private string output = "Player\n"; 
    private Vehicle vehicle;
    private Autopilot autopilot;
    public enum ControlModes
    {
        Idle,
        Axis,
        Buttons,
        Motion,
        Autopilot
    }

    ControlModes controlMode;
    public Transform horizon;
    Vector3 horizonOffset;

    public Texture2D lightCookie;

    float brakeForce = 1.0f;
    float steerAge = 0.0f;
    float brakeAge = 0.0f;
    public AudioSource engineSound;
	public GameManager gameManager;

    void Start()
    {
        vehicle = gameObject.GetComponent<Vehicle>();
        autopilot = gameObject.GetComponent<Autopilot>();
        autopilot.enabled = false;
        // A stored Neigung, or no stored value, selects tilt steering. Touch and any other string
        // select buttons.
        switch (PlayerPrefs.GetString("ControlMode","Neigung"))
        {
            case "Neigung":
                controlMode = ControlModes.Motion;
                break;
            default:
            case "Touch":
                controlMode = ControlModes.Buttons;
                break;
        }

        // Kept as an offset that Update adds to the car's position, so the horizon travels with
        // the car.
        horizonOffset = horizon.position;

        throttle = 0.0f;
        steering = 0.0f;
        groundMask = 1 << LayerMask.NameToLayer("TopLightPotentiallyLit");
    }

    void FixedUpdate() {
        if (controlMode == ControlModes.Motion && !autopilot.activated)
        {
            float tiltAngle = Input.acceleration.x * -1;
            // Steering strength saturates at a third of tilt. Example: acceleration.x = -0.2 gives
            // tiltAngle 0.2 and strength 0.6, so TiltLeft steers -0.6; a tilt of a third or more
            // gives full strength. Tilt is ignored while the autopilot is forced active.
            float tiltMultiplicator = Mathf.Min(Mathf.Abs(tiltAngle*3), 1f);
            output = "tiltAngle" + tiltAngle.ToString();
            if (tiltAngle < 0)
            {
                                 
                TiltRight(tiltMultiplicator);
            }
            else
                if (tiltAngle > 0)
               {
                    TiltLeft(tiltMultiplicator);
                }
        }
    }
    
    float throttle;
    float steering;
    float fps;

    void OnGUI() {
        if (GameState.instance.debug)
        {
            GUI.Box(new Rect(0, 240, 160, 120), output,GameState.instance.debugStyle);
        }
    }

    
    int offset;
    int yroot;
	float lightRedrawTime;
	int waypointPointer;
	RoadController lastController;
	Transform lastWaypoint;
	int groundMask;
    public RoadController roadController;
    bool stopped = false;
    bool braking = false;
    DeviceOrientation saveOrientation;

    bool checking = false;
    float didStopAt;
	public bool leftRoad;

    void Update()
    {
        output =  "Player\n";
        output += "FPS "+Mathf.Round(fps)+"\n";
        output += "Control Mode " + controlMode + "\n";
        output += "Steering " + steering + "\n";

        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft ||
            Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
            saveOrientation = Input.deviceOrientation;
        }

        output += "Orientation " + Input.deviceOrientation.ToString() +"\n";


        float dt = Time.deltaTime;
        if (dt > 0) {
            // Moving average that weights the newest frame by 0.1. Example: fps 60 and dt 0.02 (50
            // fps) gives 54 + 5 = 59. Skipping a dt of 0 avoids dividing by zero.
            fps = (fps * 0.9f)+((1.0f / dt)*0.1f);
        }      
        
        float playerVelocity = vehicle.GetSpeed();

        // The first frame with braking set and speed under 5 records the time. The report fires
        // only when that state ends, and only if it lasted over 2 seconds. The else branch also
        // clears braking, so above speed 5 a brake counts only if Brake runs again before the next
        // check.
        if (braking && playerVelocity < 5) {
            if (!checking) {
                checking = true;
                didStopAt = Time.timeSinceLevelLoad;
            }
        } else {
            if (checking && Time.timeSinceLevelLoad - didStopAt > 2.0f) {
                gameManager.SetDefensiveDriver(true);
            }
            checking = false;
            braking = false;
        }
        
		RaycastHit hit;
		Transform thisTransform;
		// roadController changes only when the ground hit within 100 units on groundMask carries a
		// RoadController. Over any other ground it keeps the last one.
		if(Physics.Raycast(transform.position,Vector3.down,out hit, 100.0f, groundMask)){
			thisTransform = hit.transform;
            RoadController thisController = hit.transform.gameObject.GetComponent<RoadController>();
			if(thisController != null) {
				roadController = thisController;
                if (roadController != lastController)
                {
                    lastController = roadController;
                }
                else
                    if (roadController == null)
                    {
                        Debug.LogError("No RoadController found!!! (" + hit.transform.gameObject.name + ")");
                    }
			}
            else {
                Debug.Log("no controller");
            }
		}
        
        // One-shot flag on the autopilot, cleared here so each segment is scored and reported
        // once. Zero or negative roadPoints add nothing.
        if (autopilot.newRoadSegment)
        {
            autopilot.newRoadSegment = false;
            int roadPoints = autopilot.currentRoadController.roadPoints;

            if (roadPoints > 0)
            {
                gameManager.AddPlayerPoints(roadPoints);
            }
            gameManager.PlayerProgress(autopilot.currentSegment, autopilot.currentStage);            
        }
        horizon.position = horizonOffset + transform.position;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            SteerLeft();
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            SteerRight();
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Brake();
        }

        // Pitch grows with speed from 0.2; currentSpeed 75 gives 0.2 + 0.5 = 0.7.
        engineSound.pitch = 0.2f + autopilot.currentSpeed / 150;
    }
    
    public void SteerLeft()
    {    
        autopilot.OverrideSteering(-1.0f);
    }

    public void SteerRight()
    {
        autopilot.OverrideSteering(1.0f);
    }

    void TiltLeft(float strength)
    {
        autopilot.OverrideSteering(-1.0f * strength);
    }

    void TiltRight(float strength)
    {
        autopilot.OverrideSteering(strength);
    }

    public void Brake()
    {         
        braking = true;
        autopilot.OverrideBrakes();
    }

    public void BrakeVehicle(float brakeForce)
    {
    }

	public void StartCar() {
        stopped = false;
        autopilot.enabled = true;
	}
	public void StopCar() {
        stopped = true;
		autopilot.enabled = false;
        autopilot.StopImmediately();
	}
    public void StopEngine(){
        engineSound.Stop();
    }

    /// <summary>
    /// Considers only the waypointsR entries that lie ahead along the road's first-to-last
    /// direction. It picks the one whose distance from the car is closest to speed minus 10, with a
    /// floor of 25. Example: speed 60 gives 50, so a waypoint 48 away beats one 55 away. waypointsR
    /// must not be empty, and if no waypoint qualifies, index 0 is tested.
    /// </summary>
    public bool PlayerDrivesBasckwards()
    {
        float minDistance = 100000;
        WaypointContainer[] waypointsR = autopilot.currentRoadController.waypointsR;

        int minWId = 0;
        float tempDistance;
        Vector3 wpDir = Vector3.zero;
        Vector3 lineDir = (waypointsR[waypointsR.Length - 1].transform.position - waypointsR[0].transform.position).normalized;
        Vector3 fwd = transform.forward;
        float acceptableDistance = autopilot.currentSpeed - 10;
        if (acceptableDistance < 25) acceptableDistance = 25;
        for (int i = 0; i < waypointsR.Length; i++)
        {
            wpDir = waypointsR[i].transform.position - transform.position;

            
            tempDistance = Mathf.Abs(wpDir.magnitude - acceptableDistance);
                if (tempDistance < minDistance &&
                    Vector3.Dot(wpDir.normalized, lineDir) > 0f)
                {
                    minWId = i;
                    minDistance = tempDistance;                    
                }
        }
        wpDir = waypointsR[minWId].transform.position - transform.position;
        Debug.Log(Vector3.Dot(wpDir.normalized, transform.forward));
        // Tests the chosen waypoint's direction; a dot below -0.7 means roughly more than 134
        // degrees from facing it.
        if (Vector3.Dot(wpDir.normalized, transform.forward) < -0.7f)
        {
            return true;
        }
        return false;
    }


    
    /// <summary>
    /// After the delay this lifts the speed cap and returns control to the player. It restores the
    /// road's target speed times velocityMultiplier, clamped to 0..9999, and clears leftRoad.
    /// </summary>
    IEnumerator DisableAutopilot(float waittime) {
        
        yield return new WaitForSeconds(waittime);
        autopilot.velocityLimit = 9999;
        autopilot.activated = false;
        autopilot.targetVelocity = Mathf.Clamp(autopilot.currentRoadController.targetVelocity * autopilot.velocityMultiplier, 0, autopilot.velocityLimit);
        leftRoad = false;
    }

    public void PlayerLeftRoad()
    {
        
        // While leftRoad is set, further calls do nothing until DisableAutopilot clears it. The
        // overlay and the hand-back both last 4 seconds.
        if (!leftRoad)
        {
            leftRoad = true;
            autopilot.velocityLimit = 20f;
            autopilot.activated = true;
            autopilot.targetVelocity = 25f;
            
            gameManager.ShowAutopilot(4f);
           StartCoroutine(DisableAutopilot(4f));
        }
    }

    /// <summary>
    /// Eases rotationSnapTime from 1.6 down to 0.3 over four seconds; at t = 2 it is 0.3 + 1.3 * 2
    /// / 4 = 0.95. The camera is looked up by the object name CameraAxis.
    /// </summary>
    public IEnumerator MainCameraRotation()
    {
        CarSmoothFollow script = GameObject.Find("CameraAxis").GetComponent<CarSmoothFollow>();
        script.rotationSnapTime = 600f;
        var startTime = Time.time;
        var deltaTime = 4;
        var t = 0f;
        while (t < deltaTime)
        {
            script.rotationSnapTime = 0.3f + (1.3f * (deltaTime - t) / deltaTime);
            t = Time.time - startTime;
            yield return null;
        }
        script.rotationSnapTime = 0.3f;
        yield return null;
    }

    public void OnDrawGizmos()
    {
        
    }

    /// <summary>
    /// Stops the autopilot at once and resets the car half a second later. ResetCar then re-enables
    /// the autopilot after another half second, unless StopCar was called.
    /// </summary>
    public void StopAndFadeCar()
    {
        StartCoroutine(ResetCarDelayed(0.5f));
        autopilot.enabled = false;
        autopilot.StopImmediately();        
    }

    IEnumerator ResetCarDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetCar();
    }

    public void ReflectCar()
    {
        RaycastHit hit;
        Vector3 direction = transform.TransformDirection(Vector3.forward);
        Ray ray = new Ray(transform.position, direction);
        // The new heading is the midpoint of two vectors: the one to the waypoint before the
        // current one, and the reflected hit vector. Neither is normalized, so the longer one
        // pulls harder.
        if (Physics.Raycast(ray, out hit))
        {
            Vector3 inDirection = hit.point - transform.position;
            Vector3 refledctedVector = Vector3.Reflect(inDirection, hit.normal);
            int waypointIndex = autopilot.GetCurrentWaypointId() - 1;
            if (waypointIndex < 0) waypointIndex = 0;
            transform.rotation = Quaternion.LookRotation(Vector3.Lerp(roadController.waypointsR[waypointIndex].transform.position - transform.position, refledctedVector, 0.5f));
            Debug.DrawRay(transform.position, refledctedVector, Color.red, 5.0f);
            Debug.DrawLine(transform.position, roadController.waypointsR[waypointIndex].transform.position, Color.green, 5.0f);
        }
    }

    public void ResetCar()
    {
        // Moves the car onto the waypoint before the autopilot's current one, clamped to the
        // first, with physics paused. ReactivateRigidBody restores physics 0.5 s later.
        rigidbody.isKinematic = true;
        int currentWaypoint = autopilot.GetCurrentWaypointId()-1;
        if (currentWaypoint < 0) currentWaypoint = 0;
        Debug.Log(currentWaypoint +":"+roadController);
        Transform newTransform = roadController.waypointsR[currentWaypoint].transform;
        transform.position = newTransform.position;
        transform.rotation = newTransform.rotation;
        autopilot.OverrideSteering(0);
        // Cleans up every RoadObstacle on colliders within 48 units of the new spot.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 48f);               
        foreach (Collider c in colliders) {
            RoadObstacle[] obstacles = c.GetComponents<RoadObstacle>();
            foreach (RoadObstacle o in obstacles) {
                o.CleanUp();
            }
        }

        StartCoroutine(ReactivateRigidBody());
    }

    void FadeBack()
    {
    }

    public IEnumerator ReactivateRigidBody()
    {
        yield return new WaitForSeconds(0.5f);
        rigidbody.isKinematic = false;
        if (!stopped)
        {
            autopilot.enabled = true;
        }
    }
    
    public void AddPlayerPoints(int i)
    { 
       gameManager.AddPlayerPoints(i);
    }

    public void AddPlayerStars(int i)
    {
        AddPlayerStars(i, string.Empty);
    }

    public void AddPlayerStars(int i, string reason)
    {
       gameManager.AddPlayerStars(i, reason);
    }

	public void AddPlayerPenalty(int i) {
		gameManager.AddPlayerPenalty(i);
	}

	public void WarnPlayer(string reason) {
		gameManager.ShowMessage(reason);
	}

	public void RepositionPlayer()
	{
		gameManager.RepositionPlayer();
	}

    public void ClearObstacles()
    {
        autopilot.currentRoadObstacle.CleanUp();
    }

    public RoadBuilder.RoadType GetCurrentRoadType()
    {
        return autopilot.currentRoadController.roadType;
    }
}
