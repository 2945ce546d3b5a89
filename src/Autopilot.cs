/*
 * Drives a vehicle along road waypoints. Each frame a ray is cast down from a point ahead of the
 * vehicle to find the road piece below. The code then follows that road's right-hand waypoint
 * list, or its left-hand list when oncoming, and turns the bearing to the current waypoint into
 * stepped steering. It also sets throttle or brake against a target velocity taken from road and
 * waypoint speeds. When the ray misses, the lights go off and the vehicle is cleaned up, destroyed
 * or reset, depending on its layer. The Override methods act only while activated is false and
 * hold their effect for a short timeout that Update checks.
 */
using UnityEngine;

public class Autopilot : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start, so Update and the override methods must not run before Start.
    /// </summary>
    private Vehicle vehicleScript;
	/// <summary>
	/// Bearing to the target in degrees, positive to the right, because it is Atan2 of local x over
	/// local z; it is reset to 0 each frame.
	/// </summary>
	private float targetAngle = 0;
	public bool oncoming;
	public float targetVelocity;
	/// <summary>
	/// Road and waypoint speeds are multiplied by this and then clamped to 0..velocityLimit; for
	/// example a road speed of 50 with multiplier 1.2 and limit 55 gives 60, clamped to 55.
	/// </summary>
	public float velocityMultiplier = 1.0f;
	public float velocityLimit = 999;

    public GameObject[] lights;

    public enum ControlModes { Idle, Autopilot, Player }
    private ControlModes controlMode;

    /// <summary>
    /// Level time until which external steering holds; until then Update does not centre the wheel
    /// while not activated.
    /// </summary>
    float steeringOverrideTimeout = 0;
    private float steeringOverrideOffset = 0.1f;
    /// <summary>
    /// Until this level time, Update skips its throttle and brake logic.
    /// </summary>
    float brakesOverrideTimeout = 0;
    /// <summary>
    /// Set by the sharp-turn check, read by the speed logic and cleared at the end of each Update,
    /// so it lasts one frame.
    /// </summary>
    bool brake = false;

    public float currentSpeed;
    float previousSpeed;
    float currentAcceleration;
	string output = "";

	/// <summary>
	/// Level time at which the ground was lost; 0 means in contact, so the value also serves as a
	/// flag.
	/// </summary>
	float lostGroundContact = 0;
	public Texture2D debugReferenceTexture;
	public Texture2D debugActualTexture;
	public Texture2D debugPredictedTexture;

    public SceneRoot thisroot;

    [HideInInspector]
    public RoadController currentRoadController;
    [HideInInspector]
    public RoadObstacle currentRoadObstacle;
    [HideInInspector]
	public RoadObstacle roadObstacleOrigin;
    [HideInInspector]
    public string currentRoadName = string.Empty;
    private string lastRoadName = string.Empty;
    [HideInInspector]
	public bool newRoadSegment = false;
	[HideInInspector]
	public int currentSegment = 0;
	[HideInInspector]
	public int currentStage = 0;
    [HideInInspector]
    public int currentRoadId = 0;
    /// <summary>
    /// Index into the current road's waypoint list; it is 0 on a new piece, clamped to the last
    /// index, and -1 when the list is empty.
    /// </summary>
    private int waypointPointer = 0;
    private Transform lastWaypoint;
    private int roadLayerMask;
    public bool activated = true;
    
    void Start()
    {
        vehicleScript = gameObject.GetComponent<Vehicle>();
        // A mask with only the bit of that named layer set, so the raycast hits objects on that
        // layer alone.
        roadLayerMask = 1 << LayerMask.NameToLayer("TopLightPotentiallyLit");
		Debug.Log("Road layer mask: " + roadLayerMask);
    }

    /// <summary>
    /// Kept across frames so the debug output shows the last value; it takes the step values 0 to
    /// 4.
    /// </summary>
    float throttle = 1.0f;

	void Update()
	{
		// Temp visualisation things
		output = "Autopilot\n";
		if(currentRoadController != null)
		{
			currentSegment = currentRoadController.currentSegment;
			currentStage = currentRoadController.currentStage;
            currentRoadId = currentRoadController.id;
		}
		output += "Position: " + currentSegment +":"+ currentStage +"\n";
        targetAngle = 0;

		// (1,0,1), used with Vector3.Scale to drop the height of both ends of the debug line.
		Vector3 xzPlane = Vector3.right + Vector3.forward;

        // Find target direction and distance
        Vector3 target = Vector3.forward;

        previousSpeed = currentSpeed;
        currentSpeed = vehicleScript.speed;
        // The speed change is scaled for display only; a change of 0.01 at deltaTime 0.02 gives
        // 0.01*10000*0.02 = 2.
        currentAcceleration = (currentSpeed - previousSpeed) * 10000 * Time.deltaTime;

		// Look-ahead offset: 0.75 × speed clamped to 4..32 units forward, plus 4 up. At speed 20
		// it is 15, at speed 2 it is 4, and at 60 it is 32.
		Vector3 roadSearchDistance = transform.rotation * Vector3.forward * Mathf.Clamp(vehicleScript.speed * 0.75f, 4, 32) + Vector3.up * 4;
        // Find the road that we're on
            RaycastHit hit;
			if(
				Physics.Raycast(
					transform.position + roadSearchDistance, 
					Vector3.down, 
					out hit, 
					100, 
					roadLayerMask
				)
			)
			{
                // A hit without a RoadController keeps the last road found, whose waypoints are
                // followed on.
                RoadController hitRoadController = hit.transform.gameObject.GetComponent<RoadController>();
                if (hitRoadController != null)
                {
                    currentRoadController = hitRoadController;
                }
                currentRoadObstacle = hit.transform.gameObject.GetComponent<RoadObstacle>();

                // The hit object's instance id identifies a road piece. A new piece restarts at
                // waypoint 0 and takes the target velocity of the road followed.
                currentRoadName = hit.transform.gameObject.GetInstanceID().ToString();
                if (currentRoadName != lastRoadName)
                {
					waypointPointer = 0;
					lastRoadName = currentRoadName;
					newRoadSegment = true;
					if(currentRoadController!=null)
					{
						targetVelocity = Mathf.Clamp(currentRoadController.targetVelocity * velocityMultiplier, 0, velocityLimit);
					}
				}

                if (oncoming)
                {
                    // Clamping keeps the last waypoint as the target at the end of a piece; an
                    // empty list gives -1, and the target keeps its default.
                    if (waypointPointer >= currentRoadController.waypointsL.Length)
                    {
						waypointPointer = currentRoadController.waypointsL.Length - 1;
					}
					if(waypointPointer >= 0)
					{
                        target = currentRoadController.waypointsL[waypointPointer].transform.position;
					}
                }
                else
                {
                    if (waypointPointer >= currentRoadController.waypointsR.Length)
                    {
						waypointPointer = currentRoadController.waypointsR.Length - 1;
					}
					if(waypointPointer >= 0)
					{
                    	target = currentRoadController.waypointsR[waypointPointer].transform.position;
					}
                }
				Debug.DrawRay(transform.position + roadSearchDistance, Vector3.down * hit.distance, Color.cyan);
				Debug.DrawLine(Vector3.Scale(transform.position + roadSearchDistance, xzPlane), Vector3.Scale(target, xzPlane), Color.white);

                // Subtracting the offset measures the bearing from the look-ahead point rather
                // than from the vehicle.
                Vector3 localTarget = transform.InverseTransformPoint(target - roadSearchDistance);
                targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
				output += "TargetAngle: " + targetAngle + "\n";
				output += string.Format("{0:+00.0;-00.0;+00.0} / {1:+00.0;-00.0;+00.0}\n{2:+000;-000;+000} / {3:+0.00;-0.00;+0.00}\n", currentSpeed, targetVelocity, currentAcceleration, throttle);

                // Update waypoint target
                if (Mathf.Abs(targetAngle) > 90)
                {
					waypointPointer++;
					if(oncoming)
					{
						if (waypointPointer >= currentRoadController.waypointsL.Length)
						{
							waypointPointer = currentRoadController.waypointsL.Length - 1;
						}
						// A waypoint speed of 0 keeps the current target velocity; an empty list
						// (pointer -1) keeps it too.
						if(waypointPointer >= 0 && currentRoadController.waypointsL[waypointPointer].speed > 0)
						{
							targetVelocity = Mathf.Clamp(currentRoadController.waypointsL[waypointPointer].speed * velocityMultiplier, 0, velocityLimit);
						}
					}
					else
					{
						if (waypointPointer >= currentRoadController.waypointsR.Length)
						{
							waypointPointer = currentRoadController.waypointsR.Length - 1;
						}
						if(waypointPointer >= 0 && currentRoadController.waypointsR[waypointPointer].speed > 0)
						{
							targetVelocity = Mathf.Clamp(currentRoadController.waypointsR[waypointPointer].speed * velocityMultiplier, 0, velocityLimit);
						}
					}

                }

                if (activated)
                {
                    // Decide which way to steer
                    localTarget = transform.InverseTransformPoint(target);
                    targetAngle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
					// Steps mirror each side: above 16° gives 1, above 8° gives .75, above 4°
					// gives .5 and above 2° gives .25. Within ±2° the wheel is set straight at
					// once; for example, 10° gives .75.
					if(targetAngle > 16)
					{
						vehicleScript.SetSteeringAbsolute(1);
						output += "Steer right 4\n";
					}
					else if(targetAngle > 8)
					{
						vehicleScript.SetSteeringAbsolute(.75f);
						output += "Steer right 3\n";
					}
					else if(targetAngle > 4)
					{
						vehicleScript.SetSteeringAbsolute(.5f);
						output += "Steer right 2\n";
					}
					else if(targetAngle > 2)
					{
						vehicleScript.SetSteeringAbsolute(.25f);
						output += "Steer right 1\n";
					}
					else if(targetAngle < -16)
					{
						vehicleScript.SetSteeringAbsolute(-1);
						output += "Steer left 4\n";
					}
					else if(targetAngle < -8)
					{
						vehicleScript.SetSteeringAbsolute(-.75f);
						output += "Steer left 3\n";
					}
					else if(targetAngle < -4)
					{
						vehicleScript.SetSteeringAbsolute(-.5f);
						output += "Steer left 2\n";
					}
					else if(targetAngle < -2)
					{
						vehicleScript.SetSteeringAbsolute(-.25f);
						output += "Steer left 1\n";
					}
					else
					{
						vehicleScript.SetSteeringImmediately(0);
						output += "Steer straight\n";
					}

					// A bearing beyond ±24° at a speed above 30 requests braking for this frame
					// only.
					if (targetAngle < -24 || targetAngle > 24)
					{
						if(vehicleScript.speed > 30)
						{
                            brake = true;
                            output += "Steer brake\n";
                        }
					}
				} 
                else if (steeringOverrideTimeout < Time.timeSinceLevelLoad)
                {
					vehicleScript.SetSteeringAbsolute(0);
					output += "center steering\n";
				}
                // Regaining contact clears the flag and turns the lights back on.
                if (lostGroundContact > 0)
                {
                    lostGroundContact = 0;
					foreach (GameObject light in lights)
					{
						light.active = true;
					}
				}
			}
            else
            {
                Debug.DrawRay(transform.position,  Vector3.down, Color.red, 3, false);
                // Only the first missed frame records the time and switches the lights off; later
                // frames keep that time.
                if (lostGroundContact == 0)
				{
					lostGroundContact = Time.timeSinceLevelLoad;
					foreach (GameObject light in lights)
					{
						light.active = false;
					}
				}
                // Objects not on layer 8 are removed after more than one second without ground,
                // through roadObstacleOrigin.CleanUp when set and otherwise by destroying the
                // object.
                if (gameObject.layer != 8)
				{
					if(Time.timeSinceLevelLoad - lostGroundContact > 1)
					{
						if(roadObstacleOrigin != null)
						{
							roadObstacleOrigin.CleanUp();
						}
						else
						{
							Destroy(gameObject);
							Debug.Log("destroyed!");
						}
					}
				}
				else
				{
					Debug.Log("lost ground contact - help!!! " + Time.timeSinceLevelLoad.ToString());
					// On layer 8, ResetCar is called each frame after one second until a hit
					// clears lostGroundContact, and after six seconds the start screen is
					// requested through thisroot.
					if(Time.timeSinceLevelLoad - lostGroundContact > 1)
					{
						GetComponent<Player>().ResetCar();
					}
                    if(Time.timeSinceLevelLoad - lostGroundContact > 6)
                    {
                        thisroot.LetLoadScene("StartScreen");
                    }
				}
            }

		if (brakesOverrideTimeout < Time.timeSinceLevelLoad)
		{
			// Below target with no brake request, throttle steps with speed: under 20 gives 1,
			// under 40 gives 2, under 60 gives 3, else 4; for example, speed 35 gives 2.
			if (vehicleScript.speed < targetVelocity && !brake)
			{
				if(currentSpeed < 20)
				{
					throttle = 1f;
				}
				else if(currentSpeed < 40)
				{
					throttle = 2f;
				}
				else if(currentSpeed < 60)
				{
					throttle = 3f;
				}
				else
				{
					throttle = 4f;
				}

				vehicleScript.SetThrottle(throttle);
				vehicleScript.SetBrake(0);
			}
			else if (vehicleScript.speed > targetVelocity + 5 || brake)
			{
				vehicleScript.SetThrottle(0);
				vehicleScript.SetBrake(1);
				throttle = 0;
			}
			else
			{
				vehicleScript.SetThrottle(0);
				throttle = 0;
			}
		}
        brake = false;
    }

    /// <summary>
    /// The index refers to the list chosen by oncoming.
    /// </summary>
    public int GetCurrentWaypointId()
    {
        return waypointPointer;
    }

    /// <summary>
    /// Accepted only while not activated. The steering holds for steeringOverrideOffset seconds,
    /// during which Update does not centre it.
    /// </summary>
    public void OverrideSteering(float steering)
    {
        if(activated)
            return;
        vehicleScript.SetSteering(steering);
        steeringOverrideTimeout = Time.timeSinceLevelLoad + steeringOverrideOffset;
    }

    public Transform GetLastTarget()
    {
        return lastWaypoint;
    }

    /// <summary>
    /// Uses the same offset; Update's speed logic is skipped until it expires, so the brake stays
    /// applied.
    /// </summary>
    public void OverrideBrakes()
    {
        if(activated)
            return;
        vehicleScript.SetBrake(1);
        vehicleScript.SetThrottle(0);
        brakesOverrideTimeout = Time.timeSinceLevelLoad + steeringOverrideOffset;
    }

    /// <summary>
    /// Works regardless of activated; unless a brake override is running, the next Update's speed
    /// logic sets throttle and brake again.
    /// </summary>
    public void StopImmediately()
    {
        vehicleScript.SetBrake(1);
        vehicleScript.SetThrottle(0);
    }
}
