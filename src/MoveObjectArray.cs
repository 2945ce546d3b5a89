/*
 * Lines a straight track with evenly spaced copies of this object and scrolls them toward negative
 * z at the car's speed, wrapping each one back once it has moved through TotalDistance. Start
 * creates the copies once and Update repositions all of them every frame from the shared distance
 * d.
 */
using UnityEngine;

public class MoveObjectArray : MonoBehaviour {

	public GameObject CarMovementInfo;
	public int TotalDistance;
	public int DistanceBetween;
	public float ScaleVariation;
	public Vector3 PositionVariation = Vector3.zero;
	public bool Rotate;

    private GameObject[] objs;
    private ICarMovementInfo movementInfo;
    private float d;
	
	void Start(){
		
		movementInfo = CarMovementInfo.GetComponent(typeof(ICarMovementInfo)) as ICarMovementInfo;
		if( movementInfo == null ){
			Debug.LogWarning(string.Format("Cannot apply MoveObjectArray on \"{0}\": No ICarMovementInfo found",this.gameObject.name));
			return;
		}
		ScaleVariation = Mathf.Clamp(ScaleVariation,0f,float.MaxValue);
		PositionVariation = new Vector3(Mathf.Abs(PositionVariation.x),Mathf.Abs(PositionVariation.y),Mathf.Abs(PositionVariation.z));
		
		// Integer division sets how many slots fit: 1000 over 100 gives 10, with slot 0 being this
		// object itself.
		int count = Mathf.FloorToInt(TotalDistance/DistanceBetween);
		objs = new GameObject[count];
		objs[0] = gameObject;
		for( int i = 1; i < count; i++ ){
			
			objs[i] = Instantiate(this.gameObject) as GameObject;
			objs[i].name = this.gameObject.name;
			// The copy's own MoveObjectArray is removed so only this object drives the whole row.
			Destroy(objs[i].GetComponent<MoveObjectArray>());
			objs[i].transform.parent = this.gameObject.transform.parent;
			
			objs[i].transform.position = this.gameObject.transform.position;
			objs[i].transform.rotation = this.gameObject.transform.rotation;
			objs[i].transform.localScale = this.gameObject.transform.localScale;
			
			if( Rotate )
				objs[i].transform.Rotate(new Vector3(0,UnityEngine.Random.value*360,0));
			
			if( ScaleVariation > 0 )
				objs[i].transform.localScale += Vector3.one*(ScaleVariation*2*UnityEngine.Random.value-ScaleVariation);
				
			if( PositionVariation != Vector3.zero )
				objs[i].transform.position += new Vector3(PositionVariation.x*2*UnityEngine.Random.value-PositionVariation.x,PositionVariation.y*2*UnityEngine.Random.value-PositionVariation.y,PositionVariation.z*2*UnityEngine.Random.value-PositionVariation.z);
			
		}
	}
	
	void Update () {
		if( movementInfo == null )
			return;
		// d is the distance moved so far: speed divided by 3.6 and doubled, per second, so a speed
		// of 36 adds 20 units each second.
		d += movementInfo.GetVelocityMagnitude()/3.6f*2f*Time.deltaTime;
		for( int i = 0; i < objs.Length; i++ ){
			Vector3 v = objs[i].transform.position;
			// Each copy trails the one before by DistanceBetween, and the modulo wraps it:
			// TotalDistance 1000, DistanceBetween 100, d 150 and i 2 give (150+200)%1000 = 350, so
			// z = 700-350 = 350, always in the range above -300 up to 700.
			v.z = TotalDistance-300-((d+i*DistanceBetween)%TotalDistance);
			objs[i].transform.position = v;
		}
	}
}
