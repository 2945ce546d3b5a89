using System;
using UnityEngine;

[ExecuteInEditMode]
public class Camerator : MonoBehaviour {
	public delegate void AnimationStartedHandler();
	/// <summary>
	/// Triggered when camera starts animating to new position or target.
	/// </summary>
	public event AnimationStartedHandler AnimationStarted;
	public delegate void AnimationCompletedHandler();
	/// <summary>
	/// Triggered when camera finishes animation to new position or target.
	/// </summary>
	public event AnimationCompletedHandler AnimationCompleted;
	
	/// <summary>
	/// Object, which transform is used for determining camera position.
    /// I.e. camera is always be located in this GameObject's position.
	/// </summary>
	public Transform Position;
	/// <summary>
	/// Object, which transform is used for determining look target.
    /// I.e. camera will always be looking at this GameObject.
	/// </summary>
	public Transform Target;
	/// <summary>
	/// Duration of Position and Target animation. Force will override animation.
	/// </summary>
	public float AnimationTime;
	
	/// <summary>
	/// Keeps the polar angle off 0 and PI, where the view direction would be parallel to the up
	/// vector passed to LookAt.
	/// </summary>
	private const float POLAR_CAP = 0.01f;
	
	/// <summary>
	/// Amount of deceleration after manipulations.
	/// </summary>
	public float Damping = 0.9f;
	/// <summary>
	/// Current distance from camera to target.
	/// </summary>
	public float Distance;
	/// <summary>
	/// Maximum distance from camera to target.
	/// </summary>
	public float DistanceMax = float.MaxValue;
    /// <summary>
    /// Minimum distance from camera to target.
    /// </summary>
    public float DistanceMin = 0f;
    /// <summary>
    /// Angle on the bottom between y axis and camera position towards Target.
    /// </summary>
    public float PolarAngle = 0f;
    /// <summary>
    /// Minimum angle on the bottom between y axis and camera position towards Target. Depends on camera limits.
    /// </summary>
    public float PolarAngleMin = POLAR_CAP;
    /// <summary>
    /// Maximum angle on the bottom between y axis and camera position towards Target. Depends on camera limits.
    /// </summary>
    public float PolarAngleMax = Mathf.PI - POLAR_CAP;
    /// <summary>
    /// Angle on the bottom between x axis and camera position towards Target.
    /// </summary>
    public float AzimuthAngle = 0f;
    /// <summary>
    /// Minimum angle on the bottom between x axis and camera position towards Target. Depends on camera limits.
    /// </summary>
    public float AzimuthAngleMin = 0f;
    /// <summary>
    /// Maximum angle on the bottom between x axis and camera position towards Target. Depends on camera limits.
    /// </summary>
    public float AzimuthAngleMax = 2f * Mathf.PI;
	
	private Transform position;
	private Transform target;
	private Vector3 lookTarget;
	private bool isAnimating;
	private bool animateAnyway;
	private bool isInited;
	private bool isManipulating;
	/// <summary>
	/// Whether the camera is currently animating; set privately.
	/// </summary>
	public bool IsAnimating { get { return isAnimating; } private set { isAnimating = value; } }
	/// <summary>
	/// Manipulation drastically influenses camera speed and how.
	/// </summary>
	public bool IsManipulating{ get { return isManipulating;} set {isManipulating = value;} }
	/// <summary>
	/// Speed is blended as 0.3 old plus 0.7 new input. An old speed of 0.1 and an input of 0.02
	/// give 0.044.
	/// </summary>
	private float learningFactor = 0.7f;
	
	private float polarAngleSpeed = 0f;
	private float azimuthAngleSpeed = 0f;
	private float distanceSpeed = 0f;
	/// <summary>
	/// Below these thresholds momentum stops being applied, so damping cannot crawl on forever.
	/// </summary>
	private float angleSpeedThreshod = 0.001f;
	private float distanceSpeedThreshold = 0.01f;
	
	CameratorTarget currentCameratorTarget = null;
	
	void Start() {
		isInited = false;
	}
	
	/// <summary>
	/// Applies forces, override manipulation.
	/// </summary>
	public void Force() {
		SetPositionAndTarget();
		transform.LookAt(target.parent.TransformPoint(lookTarget), Vector3.up);
	}
	
	private void SetPositionAndTarget() {
		// Only rebuilds when the look target or position moved, because SetParams resets momentum
		// and may rebase the limits.
		if (lookTarget != Target.localPosition || transform.localPosition != Position.transform.localPosition) {
			lookTarget = Target.localPosition;
			transform.localPosition = Position.transform.localPosition;
			SetParams();
		}
	}
	
	/// <summary>
	/// Sets necessary camera parameters.
	/// </summary>
	private void SetParams() {
		if (Position != null && Target != null) {
			// Angles are measured in Target's local frame, so rotating Target rotates the whole
			// orbit.
			var delta = Target.transform.InverseTransformPoint(Position.transform.position);
			Distance = delta.magnitude;
			// Atan2 returns -PI..PI. Adding 2PI and taking the modulo maps it into [0, 2PI), so
			// -PI/2 becomes 3PI/2.
			AzimuthAngle = (Mathf.Atan2(delta.z, delta.x) + 2f * Mathf.PI) % (2f * Mathf.PI);
			// When Position coincides with Target, Distance is 0 and this is NaN. Update replaces
			// a NaN polar angle with 0.
			PolarAngle = Mathf.Acos(delta.y / Distance);
			var vector = Target.transform.TransformPoint(new Vector3(Mathf.Cos(AzimuthAngle) * Mathf.Sin(PolarAngle),
																	Mathf.Cos(PolarAngle),
																	Mathf.Sin(AzimuthAngle) * Mathf.Sin(PolarAngle)) * Distance
														);
			// Limits become relative to the new viewpoint's angles, once. Clearing the target
			// stops later SetParams calls from rebasing them.
			if (currentCameratorTarget != null) {
                DistanceMax = Distance + currentCameratorTarget.DistanceMaxDelta;
                DistanceMin = Distance - currentCameratorTarget.DistanceMinDelta;
				
				AzimuthAngleMax = AzimuthAngle + currentCameratorTarget.AzimuthAngleMaxDelta;
				AzimuthAngleMin = AzimuthAngle - currentCameratorTarget.AzimuthAngleMinDelta;
				
				PolarAngleMax = PolarAngle + currentCameratorTarget.PolarMaxDelta;
				PolarAngleMin = PolarAngle - currentCameratorTarget.PolarMinDelta;
				
				currentCameratorTarget = null;
			}
		}
		
		ResetSpeeds();
	}
	
	/// <summary>
	/// Only records the new transforms. Update notices the changed Position/Target and starts the
	/// transition.
	/// </summary>
	public void SetCameratorTarget(CameratorTarget cameratorTarget) {
		Position = cameratorTarget.DefaultPosition;
		Target = cameratorTarget.TargetPosition;
		
		currentCameratorTarget = cameratorTarget;
	}
	
	void Update () {
		// Outside play mode the camera snaps to Position/Target every frame, with no orbit or
		// momentum.
		if (!Application.isPlaying && isInited) {
			SetPositionAndTarget();
			transform.LookAt(target.parent.TransformPoint(lookTarget), Vector3.up);
			return;
		}
		
		// While tweening, orbit, momentum and clamping are all skipped.
		if (isAnimating) {
			return;
		}
		
		// Reassigning Position or Target, or calling Animate, starts a transition. The first one
		// in play mode snaps instead of animating.
		if (animateAnyway || position != Position || target != Target) {
			position = Position;
			target = Target;
			
			if (position == null || target == null) {
				Debug.Log("Camerator target and position should not be null!");
				return;
			}
			
			if(!Application.isPlaying || !isInited) {
				SetPositionAndTarget();
				isInited = true;
			} else {
				AnimatePositionAndTarget();
			}
			
			animateAnyway = false;
			return;
		}
		
		// Momentum runs only after release. Each frame the speed is multiplied by Damping, and at
		// 0.9 about 35% is left after 10 frames.
		if (!isManipulating) {
			//if moving, apply momentum
			if (Mathf.Abs(azimuthAngleSpeed) > angleSpeedThreshod) {
				AzimuthAngle += azimuthAngleSpeed;
				azimuthAngleSpeed *= Damping;
			}
			if (Mathf.Abs(polarAngleSpeed) > angleSpeedThreshod) {
				PolarAngle += polarAngleSpeed;
				polarAngleSpeed *= Damping;
			}
			if (Mathf.Abs(distanceSpeed) > distanceSpeedThreshold) {
				Distance += distanceSpeed;
				distanceSpeed *= Damping;
			}
		}
		
		//crop angles
		AzimuthAngleMin = Mathf.Clamp(AzimuthAngleMin, -2f * Mathf.PI, 2f * Mathf.PI);
		// Max is clamped to 0..2PI, while Min may go down to -2PI.
		AzimuthAngleMax = Mathf.Clamp(AzimuthAngleMax, 0, 2f * Mathf.PI);
		
		PolarAngleMin = float.IsNaN(PolarAngleMin) ? 0 : Mathf.Clamp(PolarAngleMin, POLAR_CAP, Mathf.PI - POLAR_CAP);
		PolarAngleMax = float.IsNaN(PolarAngleMax) ? 0 : Mathf.Clamp(PolarAngleMax, POLAR_CAP, Mathf.PI - POLAR_CAP);
		
		DistanceMin = Mathf.Max(DistanceMin, 0f);
		DistanceMax = Mathf.Max(DistanceMax, 0f);
		
		// With the default full-circle limits the azimuth is left unclamped and may grow without
		// bound. Cos and sin handle any value.
		if (AzimuthAngleMin != 0 || AzimuthAngleMax != 2f * Mathf.PI) {
			AzimuthAngle = Mathf.Clamp(AzimuthAngle, AzimuthAngleMin, AzimuthAngleMax);
		}
		
		PolarAngle = float.IsNaN(PolarAngle) ? 0 : Mathf.Clamp(PolarAngle, PolarAngleMin, PolarAngleMax);
		Distance = Mathf.Clamp(Distance, DistanceMin, DistanceMax);
		
		if (position != null && target != null) {
            // Spherical to Cartesian in Target's frame, with y as the polar axis. Polar PI/2,
            // azimuth 0 and distance 5 give local (5, 0, 0).
            var vector = Target.transform.TransformPoint(new Vector3(Mathf.Cos(AzimuthAngle) * Mathf.Sin(PolarAngle),
           															Mathf.Cos(PolarAngle),
           															Mathf.Sin(AzimuthAngle) * Mathf.Sin(PolarAngle)) * Distance
        												);
            transform.position = vector;
        }
		if (target != null) {
            // lookTarget holds a local position, so it is resolved through the target's parent.
            transform.LookAt(target.parent.TransformPoint(lookTarget), Vector3.up);
        }
	}
	
	/// <summary>
	/// Starts manipulation process, drastically influencing camera speed.
	/// </summary>
	public void StartManipulation() {
		IsManipulating = true;
	}
	
	/// <summary>
	/// Stops manipulation process. Manipulations gradually fade.
	/// </summary>
	public void StopManipulation() {
		IsManipulating = false;
	}
	
	/// <summary>
	/// Adds azimuthal (horizontal) rotation. Reduces factor and plays role of acceleration.
	/// </summary>
	/// <param name='a'>
	/// Azimuthal angle in rad.
	/// </param>
	public void AddAzimuthAngle(float a) {
		AzimuthAngle += a;
		// Moves the angle at once and also feeds the blended speed used for momentum after
		// release.
		azimuthAngleSpeed = azimuthAngleSpeed * (1f - learningFactor) + a * learningFactor;
	}
	
	/// <summary>
	/// Adds polar (vertical) rotation. Reduces factor and plays role of acceleration.
	/// </summary>
	/// <param name='a'>
	/// Polar angle in rad.
	/// </param>
	public void AddPolarAngle(float a) {
		PolarAngle += a;
		polarAngleSpeed = polarAngleSpeed * (1f - learningFactor) + a * learningFactor;
	}
	
	/// <summary>
	/// Changes distance with reduction factor.
	/// </summary>
	/// <param name='z'>
	/// Change in distance.
	/// </param>
	public void AddDistance(float z) {
		Distance += z;
		distanceSpeed = distanceSpeed * (1f - learningFactor) + z * learningFactor;
	}
	
	/// <summary>
	/// Plays animation on next loop over, which will move camera to new position and target look.
	/// </summary>
	public void Animate() {
		animateAnyway = true;
	}
	
	private void ResetSpeeds() {
		azimuthAngleSpeed = polarAngleSpeed = distanceSpeed = 0f;
	}
	
	private const string TWEEN_TARGET_NAME = "cameratorTargetName";
	private const string TWEEN_POSITION_NAME = "cameratorPositionName";
	
	private void AnimatePositionAndTarget() {
		// Computes angles and limits from the destination first, so orbiting resumes from there
		// once the tween ends.
		SetParams();
		
		IsAnimating = true;
		
		// Stops earlier tweens by name so none keeps driving the camera alongside the new ones.
		iTween.StopByName(TWEEN_TARGET_NAME);
		iTween.StopByName(TWEEN_POSITION_NAME);
		
		if (AnimationStarted != null) {
			this.AnimationStarted();
		}
		
		// Interpolates lookTarget from its current value to the new target, delivered through
		// OnAnimateLookUpdate.
		iTween.ValueTo(target.gameObject, iTween.Hash(
			"name", TWEEN_TARGET_NAME,
			"from", lookTarget, 
			"to", target.transform.localPosition, 
			"time", AnimationTime, 
			"onupdatetarget", this.gameObject, 
			"onupdate", "OnAnimateLookUpdate", 
			"easetype", iTween.EaseType.easeInOutQuart
		));
		// Only this tween's oncomplete clears IsAnimating, so both tweens rely on sharing
		// AnimationTime.
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"name", TWEEN_POSITION_NAME,
			"position", Position.transform.localPosition, 
			"islocal", true,
			"time", AnimationTime, 
			"onupdate", "OnAnimateUpdate", 
			"oncomplete", "OnAnimateComplete", 
			"easetype", iTween.EaseType.easeInOutQuart
		));
	}
	
	/// <summary>
	/// iTween calls these by method name, so the names must match the strings passed in the tween
	/// hashes.
	/// </summary>
	public void OnAnimateLookUpdate(Vector3 v) {
		lookTarget = v;
	}
	
	public void OnAnimateUpdate() {
		transform.LookAt(target.parent.TransformPoint(lookTarget), Vector3.up);
	}
	
	public void OnAnimateComplete() {
		// Completion is raised only if Position/Target were not reassigned during the tween.
		if (position == Position && target == Target && AnimationCompleted != null) {
			this.AnimationCompleted();
		}
		IsAnimating = false;		
	}
}
