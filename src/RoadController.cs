/*
 * Segment component that reports to its RoadBuilder once the player has left its trigger for over
 * a second.
 */
using UnityEngine;

using System;

[Serializable]
public class RoadController : MonoBehaviour
{
	public Transform 				waypointNext;
	public WaypointContainer[]		waypointsL;
	public WaypointContainer[]		waypointsR;
	public float					targetVelocity;
	public int 						roadPoints;
	public RoadBuilder.RoadType		roadType;
	public int 						currentSegment;
	public int 						currentStage;
	private bool playerVisited = false;
	private float timeToDie = 0f; 
	public int id;

	public RoadBuilder RoadBuilder {
		get;
		set;
	}

	/// <summary>
	/// While the player stays inside, the deadline keeps moving one second ahead.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer ("Player")) {
			playerVisited = true;
			timeToDie = UnityEngine.Time.timeSinceLevelLoad + 1;
		}
	}
	
	void Update()
	{

		// Clearing the flag reports the exit once per visit.
		if (playerVisited && timeToDie < UnityEngine.Time.timeSinceLevelLoad) {
			playerVisited = false;
			this.RoadBuilder.OnControllerExit (this);
		}
	}
}
