/*
 * Places random pooled decoration props on a segment's anchor points and returns them to the pool
 * when the component is disabled. The first placement feeds every decor prefab to the pool, caches
 * their names for fetching, and finds or creates one DecorParent shared by all decorators.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
	
public class RoadDecorator : MonoBehaviour {

		public Transform[]	DecorAnchors;
		public GameObject[]	Decors;

	private string[] decorNames;

		private List<GameObject>	usedDecors;
		private GameObjectPool	pool;
		/// <summary>
		/// Static, so all decorators reuse the parent once found or created.
		/// </summary>
		public static GameObject decorParent;

	private bool inited;
	void OnDisable(){
		CleanUp ();
	}

		void Init ()
		{
		inited = true;
				pool = GameObjectPool.Instance;
				decorNames = new string[Decors.Length];
				for (int i = 0; i < Decors.Length; i++) {
			pool.Feed (Decors [i]);
			decorNames[i] = Decors[i].name;
				}
				decorParent = GameObject.Find ("DecorParent");
		if (decorParent == null) {
						decorParent = new GameObject ("DecorParent");
						decorParent.transform.parent = this.transform.parent;
				}
				
				usedDecors = new List<GameObject> ();
		}

		[ContextMenu("Place Decoration")]
		public void PlaceDecoration ()
		{
		if(!inited)
		{
			Init ();
		}
				for (int i = 0; i < DecorAnchors.Length; i++) {
						// Integer Range excludes its upper bound, so the index stays within
						// Decors.
						GameObject decor = pool.Fetch (decorNames[UnityEngine.Random.Range(0, Decors.Length)]);
						
			decor.transform.parent = decorParent.transform;
						
						decor.transform.position = DecorAnchors [i].position;
						decor.transform.rotation = DecorAnchors [i].rotation;
						decor.transform.localScale = DecorAnchors [i].localScale;
						usedDecors.Add (decor);
				}
		}

		public void CleanUp ()
		{
		if(!inited)
		{
			return;
		}
				foreach (GameObject go in usedDecors) {
						pool.Release (go);
				}
				usedDecors.Clear ();
		}

}
