/*
 * Puts one pooled obstacle of a requested type at that entry's anchor and releases every obstacle
 * it placed when the component is disabled. Setup runs lazily on the first placement: it feeds
 * each obstacle prefab to the pool and finds or creates the shared ObstacleParent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

	public class RoadObstacle : MonoBehaviour
	{
		[Serializable]
	public class RoadObstacleContainer
		{
		public GameObject obstacle;
			public Transform anchor;
				
			public ObstacleType type;

		}

		private List<GameObject>	usedObstacles;
		private GameObjectPool	pool;
		private GameObject obstacleParent;

	public RoadObstacleContainer[] obstacles;

	private bool inited;


	void OnDisable(){
		CleanUp ();
	}

		void Init ()
		{
		inited = true;
				pool = GameObjectPool.Instance;
				
		for (int i = 0; i < obstacles.Length; i++) {
			pool.Feed(obstacles[i].obstacle);
		}


				obstacleParent =GameObject.Find ("ObstacleParent");
				if(obstacleParent == null){
					obstacleParent = new GameObject("ObstacleParent");
					obstacleParent.transform.parent = this.transform.parent;
				}
				
				usedObstacles = new List<GameObject> ();
		}

		public bool PlaceObstacle (ObstacleType type)
		{
		// Checked before Init, so a component without entries never touches the pool.
		if(obstacles.Length == 0){
			Debug.Log ("RoadObstacle: no obstacles defined");
			return false;
		}
		if(!inited)
		{
			Init ();
		}
		// Matching entries are packed to the front, with count as their number: types [Vehicle,
		// Obstruction, Vehicle] asked for Vehicle give count 2, packing entries 0 and 2 into slots
		// 0 and 1.
		int count = 0;
		string[] availableObstacleNames = new string[obstacles.Length];
		Transform[] availableAnchors= new Transform[obstacles.Length] ;
		for (int i=0;i<obstacles.Length;i++) {
			if(obstacles[i].type == type){
				availableObstacleNames[count] = obstacles[i].obstacle.name;
				availableAnchors			 [count] = obstacles[i].anchor;
				count++;
			}
		}

		if (count == 0) {
			Debug.Log ("RoadObstacle: no obstacles of type \"" + type.ToString() + "\" defined");
			return false;
		}
		GameObject obst ;
		// Each matching entry is equally likely.
		int selected = UnityEngine.Random.Range(0, count);
		obst = pool.Fetch(availableObstacleNames[selected]);

		obst.transform.parent=obstacleParent.transform;
		// An entry without an anchor gives the obstacle back to the pool and places nothing.
		try{
				obst.transform.position = availableAnchors[selected].position;
				obst.transform.rotation = availableAnchors [selected].rotation;
				obst.transform.localScale = availableAnchors [selected].localScale;
			}catch{
				Debug.LogError ("RoadObstacle: id not found \""+selected+"\" number \""+count+"\"");
				pool.Release(obst);
				return false;
			}

		// When the obstacle carries an Autopilot, its roadObstacleOrigin is set to this component.
		Autopilot pilot = obst.GetComponent<Autopilot>();
		if(pilot != null){
			pilot.roadObstacleOrigin = this;
		}

		// Only successful placements are tracked, and CleanUp releases these.
		usedObstacles.Add(obst);
		return true;
		}

		public void CleanUp()
		{
		if(!inited)
		{
			return;
		}
				foreach(GameObject go in usedObstacles)
				{
						pool.Release(go);	
				}
				usedObstacles.Clear();
		}
		
		public enum ObstacleType{
				Vehicle,
				Obstruction
		}

	}
