/*
 * Lays road ahead of the main car one pooled segment at a time, and hands segments back to the
 * pool once the player has passed them. Each frame Update checks whether the car is within the
 * builder's sphere radius. If so, AddSegment picks a segment prefab by weighted random draw: a
 * transition info right after the road type changes, a finish info once after SetFinish, or
 * otherwise the regular info for the type. It then snaps the segment to the previous segment's
 * exit waypoint. Init must run before the first Update, and placed segments report back through
 * OnControllerExit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RoadBuilder : MonoBehaviour
{

	/// <summary>
	/// Raised at the end of AddSegment with the newly placed and positioned segment.
	/// </summary>
	public delegate void SegmentAddedHandler (GameObject segment);

	/// <summary>
	/// Raised from AddSegment when the segment counter reaches maxRoadSectionLength, before the
	/// next segment is chosen.
	/// </summary>
	public delegate void SectionBuiltHandler ();

	/// <summary>
	/// Raised from OnControllerExit when the player leaves the segment that was newest when the
	/// last section completed.
	/// </summary>
	public delegate void SectionExitHandler ();

	public enum RoadType
	{
		City,
		Country,
		Motorway,
		CountryHills
	}

	/// <summary>
	/// Weighted picker over RoadInfo entries that draws without repeats. Reset fills the candidate
	/// list with entries whose difficulty-adjusted weight is positive. Each GetNextController call
	/// first drops the previous pick, then draws from a cumulative probability table.
	/// </summary>
	[Serializable]
	public abstract class AbstractRouteInfo
	{
		public RoadInfo[]	Infos;
		/// <summary>
		/// Cumulative normalized weights of infoListCurrent; table[i] is the chance a draw lands on
		/// entry i or earlier.
		/// </summary>
		private float[]	table;

		/// <summary>
		/// Index of the last pick in infoListCurrent, or -1 when nothing has been drawn since
		/// Reset; that entry is removed at the next draw.
		/// </summary>
		private int lastInfoIndex = -1;

		private List<int> usedIndices;
		/// <summary>
		/// Clones of Infos in the same order whose Frequency holds the difficulty-adjusted weight,
		/// so the serialized base values stay untouched.
		/// </summary>
		private List<RoadInfo> infoListDifficultyFrequencies;
		private List<RoadInfo> infoListCurrent;

		private int difficulty;

		protected AbstractRouteInfo ()
		{

		}

		public int Difficulty {
			get { return difficulty;}
			// Recomputes each clone's weight from the base entry at the same index, so Init must
			// have created the clone list first.
			set {
				difficulty = value;
				for (int i = 0; i < Infos.Length; i++) {
					infoListDifficultyFrequencies [i].Frequency = GetDifficultyFrequency (Infos [i]);
				}
			}
		}

		/// <summary>
		/// Pre-fills the pool with fillSize copies of each controller's prefab; the candidate list
		/// and table stay empty until Reset.
		/// </summary>
		public void Init (GameObjectPool roadPool, int fillSize = 2)
		{
			infoListDifficultyFrequencies = new List<RoadInfo> ();
			infoListCurrent = new List<RoadInfo> ();
			foreach (RoadInfo info in Infos) {
				roadPool.Feed (info.Controller.gameObject, fillSize);
				infoListDifficultyFrequencies.Add (info.Clone ());
			}
			BuildTable (infoListCurrent);
		}

		/// <summary>
		/// Example: weights 1 and 3 give sum 4 and table [0.25, 1.0]. An empty list gives an empty
		/// table.
		/// </summary>
		private void BuildTable (List<RoadInfo> infoList)
		{
			float sum = 0f;
			foreach (RoadInfo v in infoList) {
				sum += v.Frequency;
			}
			
			table = new float[infoList.Count];
			for (int i = 0; i < infoList.Count; i++) {
				table [i] = (i > 0 ? table [i - 1] : 0f) + infoList [i].Frequency / sum;
			}
		}

		/// <summary>
		/// Below the threshold this returns -1, which Reset excludes. A negative factor keeps the
		/// base weight. Otherwise the weight grows linearly: frequency 2, threshold 3, factor 0.5
		/// at difficulty 5 gives 2 + 2 * 0.5 = 3.
		/// </summary>
		private float GetDifficultyFrequency (RoadInfo r)
		{
			if (r.DifficultyThreshold > Difficulty) {
				return -1;
			}
			if (r.DifficultyFactor < 0f) {
				return r.Frequency;
			}
			return r.Frequency + ((Difficulty - r.DifficultyThreshold) * r.DifficultyFactor);
		}

		public void Reset ()
		{
			lastInfoIndex = -1;
			infoListCurrent.Clear ();
			foreach (RoadInfo ri in infoListDifficultyFrequencies) {
				if (ri.Frequency > 0) {
					infoListCurrent.Add (ri);
				}
			}
			BuildTable (infoListCurrent);
		}

		public RoadController GetNextController ()
		{
			// Removing the previous pick first makes successive calls within one round return
			// different entries.
			if (lastInfoIndex != -1) {
				infoListCurrent.RemoveAt (lastInfoIndex);
				BuildTable (infoListCurrent);
			}
			float v = UnityEngine.Random.value;
			// The first bound at or above the random value wins, so each entry's chance is
			// proportional to its weight; with no bounds left the method returns null.
			for (int i = 0; i < table.Length; i++) {
				if (v <= table [i]) {
					RoadInfo info = infoListCurrent [i];
					lastInfoIndex = i;
					return info.Controller;
				}
			}
			return null;
		}

		/// <summary>
		/// Counts candidates remaining after the pending removal of the last pick, matching what
		/// the next draw will see.
		/// </summary>
		public bool HasNextController ()
		{
			return infoListCurrent.Count - (lastInfoIndex == -1 ? 0 : 1) > 0;
		}
	}

	[Serializable]
	public class RouteInfo : AbstractRouteInfo
	{
		public RoadType Type;

		public RouteInfo ()
		{
		}
	}


	/// <summary>
	/// Chosen by AddSegment once, when the requested road type differs from the type of the
	/// previous segments, matched on both ends.
	/// </summary>
	[Serializable]
	public class RouteTransitionInfo : AbstractRouteInfo
	{
		public RoadType	FromType;
		public RoadType	ToType;
		
		public RouteTransitionInfo ()
		{

		}
	}
	
	
	/// <summary>
	/// One weighted segment choice; Clone copies the numbers and shares the Controller reference.
	/// </summary>
	[Serializable]
	
	public class RoadInfo
	{
		public RoadController	Controller;
		public float			Frequency;
		public int				DifficultyThreshold;
		/// <summary>
		/// The default of -1 keeps the weight independent of difficulty.
		/// </summary>
		public float			DifficultyFactor = -1f;

		public RoadInfo ()
		{

		}

		public RoadInfo Clone ()
		{
			return new RoadInfo () {
				Controller = Controller,
				Frequency = Frequency,
				DifficultyThreshold = DifficultyThreshold,
				DifficultyFactor = DifficultyFactor
			};
		}
	}



	/// <summary>
	/// Candidates AddSegment tries before falling back to the best-aligned one.
	/// </summary>
	private const int maxTryCount = 10;
	/// <summary>
	/// Segments per section; reaching this count raises SectionBuilt and advances the stage.
	/// </summary>
	private const int maxRoadSectionLength = 10;
	
	private Autopilot playerAutopilot;

	public GameObject	MainCar;
	
	public RouteInfo[]			Infos;
	public RouteTransitionInfo[]	TransitionInfos;
	private int roadSegmentCounter;
	public RouteInfo[]			FinishInfos;
	public RoadType			StartRoadType = RoadType.City;
	/// <summary>
	/// Type requested for upcoming segments; a mismatch with lastRoadType makes AddSegment place
	/// one transition piece.
	/// </summary>
	public RoadType			roadType = RoadType.City;
	public bool				DebugMode;

	/// <summary>
	/// Radius of the builder's SphereCollider; the car coming this close to the builder triggers a
	/// new segment.
	/// </summary>
	private float			colliderRadius = 0f;
	/// <summary>
	/// While true, the next Update keeps adding segments until the car is outside the radius.
	/// </summary>
	private bool debugWarmUp = true;

	private AbstractRouteInfo	currentInfo;
	private string output = string.Empty;

	public event SegmentAddedHandler SegmentAdded;
	public event SectionBuiltHandler SectionBuilt;
	public event SectionExitHandler SectionExit;

	private GameObject lastSegment;
	private RoadController lastController;
	private RoadType lastRoadType;

	private Vector3 waypointNextPos;
	private Quaternion waypointNextRot;

	private GameObject				roadParent;
	private List<GameObject>		generatedRoads;
	private List<GameObject>		markedToDeleteRoads;
	private GameObjectPool			pool;

	private int roadSectionLength = 0;
	private int roadStage = 0;
	/// <summary>
	/// Newest segment at the moment the last section completed; leaving it raises SectionExit.
	/// </summary>
	private GameObject sectionsLastSegment;

	private float lastTime;
	/// <summary>
	/// Time of the last vehicle placement; for 5 seconds after it only obstructions are placed.
	/// </summary>
	private float lastVehicleTime;

	private int difficulty;

	private bool finished;
	/// <summary>
	/// finishPlaced turns true on the first eligible AddSegment after SetFinish, whether or not a
	/// finish info matched, so the finish piece is tried once.
	/// </summary>
	private bool finishPlaced;

	void Start ()
	{
	}

	public void Init ()
	{
		roadParent = new GameObject ("RoadParent");
		roadParent.transform.parent = this.transform.parent;
		generatedRoads = new List<GameObject> ();
		markedToDeleteRoads = new List<GameObject> ();
		pool = GameObjectPool.Instance;

		for (int i = 0; i < Infos.Length; i++) {
			Infos [i].Init (pool);
		}

		for (int i = 0; i < TransitionInfos.Length; i++) {
			TransitionInfos [i].Init (pool);
		}

		for (int i = 0; i < FinishInfos.Length; i++) {
			FinishInfos [i].Init (pool);
		}

		finished = finishPlaced = false;
		debugWarmUp = true;
		// The cast requires the builder's collider to be a SphereCollider.
		colliderRadius = ((SphereCollider)collider).radius;
		// Starting 10 seconds back means the 5-second vehicle hold has already expired.
		lastVehicleTime = -10;
		
		lastRoadType = roadType = StartRoadType;
		
		SetCurrentInfoByRoadType (roadType);
		playerAutopilot = MainCar.GetComponent<Autopilot> ();
		// Segment ids start at 1; OnControllerExit compares them with the autopilot's current road
		// id.
		roadSegmentCounter = 1;
	}


	/// <summary>
	/// Takes the first info of the given type and reapplies the current difficulty; with no match
	/// currentInfo keeps its previous value.
	/// </summary>
	private void SetCurrentInfoByRoadType (RoadType type)
	{
		for (int i = 0; i < Infos.Length; i++) {
			if (Infos [i].Type == type) {
				currentInfo = Infos [i];
				currentInfo.Difficulty = difficulty;
				return;
			}
		}
	}

	void Update ()
	{
		output = "RoadBuilder\n";
		output += "Segment: " + roadSectionLength + ":" + maxRoadSectionLength + "\n";
		output += "Stage: " + roadStage + " Difficulty: " + difficulty + "\n";
		if (lastVehicleTime + 5 > Time.timeSinceLevelLoad) {
			output += "vehicle on hold " + lastVehicleTime + " : " + Mathf.Floor (lastVehicleTime + 5 - Time.timeSinceLevelLoad) + "\n";
		} else {
			output += "vehicle ok\n";
		}

		if (!DebugMode) {
			if (debugWarmUp) {
				// The builder moves onto each new segment, so this loop ends once the road extends
				// beyond the radius around the car.
				while (Vector3.Distance (transform.position, MainCar.transform.position) < colliderRadius) {
					AddSegment ();
				}
				debugWarmUp = false;
			} else if (Vector3.Distance (transform.position, MainCar.transform.position) < colliderRadius) {
				AddSegment ();
			}
		}
	}

	private void AddSegment ()
	{
		// The counter runs 1 to 9 within a section; the tenth call resets it to 0, so that call's
		// segment is number 0 of the next stage.
		if (++roadSectionLength >= maxRoadSectionLength) {
			if (SectionBuilt != null) {
				SectionBuilt ();
			}
			roadStage++;
			sectionsLastSegment = generatedRoads [generatedRoads.Count - 1];
			roadSectionLength = 0;
		}
		// A type change takes priority; the finish piece then waits for a later call with the type
		// unchanged.
		if (lastRoadType != roadType || (finished && !finishPlaced)) {
			currentInfo = null;
			if (lastRoadType != roadType) {
				for (int i = 0; i < TransitionInfos.Length; i++) {
					if (TransitionInfos [i].FromType == lastRoadType && TransitionInfos [i].ToType == roadType) {
						currentInfo = TransitionInfos [i];
						break;
					}
				}
			} else if (finished && !finishPlaced) {
				for (int i = 0; i < FinishInfos.Length; i++) {
					if (FinishInfos [i].Type == roadType) {
						currentInfo = FinishInfos [i];
						break;
					}
				}
				finishPlaced = true;
			}
			// Without a matching transition or finish info, a regular piece of the requested type
			// is used.
			if (currentInfo == null) {
				SetCurrentInfoByRoadType (roadType);
			}
			lastRoadType = roadType;
		} else {
			SetCurrentInfoByRoadType (roadType);
		}
		// h points from the centroid of placed segments to the previous exit. With fewer than two
		// segments it stays zero, so every score below is 0 and direction rejects nothing.
		Vector3 h = Vector3.zero;
		Vector3 com = Vector3.zero;
		if (generatedRoads.Count > 1) {
			foreach (GameObject g in generatedRoads) {
				com += g.collider.bounds.center;
			}
			com /= generatedRoads.Count;
			h = lastSegment.transform.TransformPoint(lastController.waypointNext.localPosition) - com;
			Debug.DrawRay (com + new Vector3 (0, 10, 0), h, Color.cyan, 5f);
		}
		GameObject segment = null;
		// Each call starts a new round, so every positive-weight entry is a candidate again.
		currentInfo.Reset ();
		bool segmentFits = false;
		int c = 0;
		float maxRatio = float.MinValue;
		RoadController bestFittedSegment = null;
		RoadController v = null;
		// Up to maxTryCount candidates are drawn; an exhausted list ends the loop by forcing the
		// counter to the limit.
		while (!segmentFits && c < maxTryCount) {
			c++;
			if (!currentInfo.HasNextController ()) {
				c = maxTryCount;
				continue;
			}
			
			v = currentInfo.GetNextController ();
			
			if (lastController != null) {
				// Predicts the candidate's exit pose as if placed at the previous exit, adding
				// Euler angles for rotation and transforming its local exit offset by the previous
				// exit pose.
				Vector3 c_rot = lastSegment.transform.rotation.eulerAngles + lastController.waypointNext.localRotation.eulerAngles + v.waypointNext.localRotation.eulerAngles;
				Matrix4x4 lastWN = Matrix4x4.TRS (
					                                 lastSegment.transform.TransformPoint (lastController.waypointNext.localPosition), 
					                                 Quaternion.Euler (lastSegment.transform.rotation.eulerAngles + lastController.waypointNext.localRotation.eulerAngles), 
					                                 new Vector3 (1, 1, 1)
					                                 );
				Vector3 c_pos = lastWN.MultiplyPoint (v.waypointNext.localPosition);
				               
				Matrix4x4 mx = Matrix4x4.TRS (c_pos, Quaternion.Euler (c_rot), new Vector3 (1, 1, 1));
				Vector3 mxTr = mx.MultiplyPoint (new Vector3 (0, 0, 1));
				Debug.DrawRay (c_pos, (mxTr - c_pos) * 10f, Color.magenta, 5f);
				// f is the cosine between the predicted exit heading and h: 1 keeps leading away
				// from the centroid, negative turns back toward it.
				float f = Vector3.Dot ((mxTr - c_pos).normalized, h.normalized);
				
				// The best score is recorded before any rejection, so scored candidates can serve
				// as the fallback.
				if (bestFittedSegment == null || f > maxRatio) {
					maxRatio = f;
					bestFittedSegment = v;
				}
				
				
				if (f < 0) {
					continue;
				}

				// Any earlier segment whose bounds centre is nearer the point ahead of the
				// predicted exit than the previous segment's origin is, plus 1%, counts as
				// overlap; stopping at Count - 1 skips the newest segment.
				float colliderDistance = Vector3.Distance (lastController.transform.position, mxTr) * 1.01f;
				bool collided = false;
				float lastDistance = 0f;
				for (int i = 0, m = generatedRoads.Count - 1; i < m; i++) {
					lastDistance = Vector3.Distance (generatedRoads [i].collider.bounds.center, mxTr);
					if (lastDistance < colliderDistance) {
						Debug.DrawLine (generatedRoads [i].collider.bounds.center + new Vector3 (0, 10, 0), mxTr + new Vector3 (0, 10, 0), Color.red, 5);
						collided = true;
						break;
					}
				}
				if (collided) {
					Debug.DebugBreak ();
					continue;
				}
			}

			segmentFits = true;
		}
		
		// When every try was rejected or candidates ran out, the highest-scoring candidate is
		// used.
		if (!segmentFits) {
			Debug.Log ("use best fit");
			v = bestFittedSegment;
		}

		segment = pool.Fetch (v.gameObject.name);
		segment.transform.parent = roadParent.transform;
		
		RoadController rc = segment.GetComponent<RoadController> ();
		rc.currentSegment = roadSectionLength;
		rc.currentStage = roadStage;
		rc.id = roadSegmentCounter++;
		// Same placement as the prediction: origin on the previous exit, rotation as summed Euler
		// angles.
		if (lastController != null) {
			segment.transform.position = lastSegment.transform.TransformPoint (lastController.waypointNext.localPosition);
			
			segment.transform.rotation = Quaternion.Euler (lastSegment.transform.rotation.eulerAngles + lastController.waypointNext.localRotation.eulerAngles);
		} else {
			segment.transform.position = Vector3.zero;
			segment.transform.rotation = Quaternion.identity;
		}
		
		Debug.Log ("Segment: " + segment.name);
		
		lastSegment = segment;
		lastController = segment.GetComponent<RoadController> ();
		// Back-reference the segment uses to call OnControllerExit.
		lastController.RoadBuilder = this;
		

		RoadDecorator[] decors = segment.GetComponents<RoadDecorator> ();
		foreach (RoadDecorator d in decors) {
			d.PlaceDecoration ();
		}

		// Segments numbered 0 and 1 in a section stay free of obstacles.
		if (roadSectionLength >= 2 ) {
			// Chance scales with difficulty: 3 gives 30%, and 10 or more always places.
			if (UnityEngine.Random.value < difficulty / 10f) {

				RoadObstacle[] obstacles = segment.GetComponents<RoadObstacle> ();
				foreach (RoadObstacle o in obstacles) {
					float diffvt = 0;
					// A coin flip, or a vehicle placed under 5 seconds ago, gives an obstruction;
					// otherwise a vehicle is tried and the timer restarts only if it was placed.
					if (UnityEngine.Random.Range (0, 10) < 5 ||  Time.timeSinceLevelLoad < lastVehicleTime + 5) {
						o.PlaceObstacle (RoadObstacle.ObstacleType.Obstruction);
		
					} else {

						if (o.PlaceObstacle (RoadObstacle.ObstacleType.Vehicle)) {
							Debug.Log ("reset vehicleTime " + diffvt);
							lastVehicleTime = UnityEngine.Time.timeSinceLevelLoad;
						}else
						{
							Debug.Log("RoadBuilder: failed to place vehicle");
						}
					}
				}
			}
		}
		
		// The builder's new position is where the next distance check is made.
		transform.position = segment.transform.position;
		generatedRoads.Add (segment);
		if (SegmentAdded != null) {
			SegmentAdded (segment);
		}
	}
	
	/// <summary>
	/// The new difficulty reaches the weights on the next AddSegment, when the route info is
	/// selected again.
	/// </summary>
	public void SetRoadType (RoadType newRoadType, int difficulty)
	{
		this.roadType = newRoadType;
		SetDifficulty (difficulty);
	}

	public void SetFinish ()
	{
		finished = true;
	}


	private void SetDifficulty (int difficulty)
	{
		this.difficulty = difficulty;
		Debug.Log ("RoadBuilder: --- set difficulty " + difficulty +" --- ");
	}

	/// <summary>
	/// A segment is marked for removal only while the player is on a higher id, and only if it is
	/// the oldest in the list or its predecessor is already marked, so segments are released oldest
	/// first.
	/// </summary>
	public void OnControllerExit (RoadController controller)
	{
		if (controller.gameObject == sectionsLastSegment) {
			if (SectionExit != null) {
				SectionExit ();
			}
		}
		int idx = generatedRoads.IndexOf (controller.gameObject);
		// A segment missing from the list gives index -1, making the predecessor lookup throw; the
		// catch logs it instead.
		try{
			if(controller.id < playerAutopilot.currentRoadId ){
				if(idx == 0 || markedToDeleteRoads.Contains(generatedRoads[idx-1])){
					markedToDeleteRoads.Add (controller.gameObject);
					StartCoroutine(DelayedRemove(controller));
				}
			}else{
				Debug.LogWarning ("RoadBuilder: prevented removal of road " + controller.id + " when player was on " + playerAutopilot.currentRoadId );
			}
		}catch{
			Debug.LogError("RoadBuilder: unable to remove road index = "+ idx + " " + controller.gameObject.name + " "+controller.gameObject.tag +" "+controller.gameObject.layer);
		}
	}

	/// <summary>
	/// Marked segments stay in place for 2 seconds; meanwhile their successors already qualify for
	/// removal.
	/// </summary>
	private IEnumerator DelayedRemove (RoadController controller)
	{
		yield return new WaitForSeconds (2);
		markedToDeleteRoads.Remove(controller.gameObject);
		pool.Release (controller.gameObject);
		generatedRoads.Remove (controller.gameObject);
	}

}
