using UnityEngine;

public class CubeTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a Collider on this object. The size is in world space.
		Debug.Log(this.collider.bounds.size);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
