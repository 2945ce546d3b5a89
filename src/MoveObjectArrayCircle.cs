/*
 * Lays copies of this object out like MoveObjectArray, but bends their path along the arc set by
 * the Bend component's angle. Start spawns the copies, places them along z and stores each
 * position in Bend's local space. Update advances the shared distance and, whenever Bend.angle
 * differs from the stored Angle, rewrites each local z and passes the container to Place, which
 * maps it onto the arc and back to world space.
 */
using UnityEngine;

public class MoveObjectArrayCircle : MonoBehaviour {

    public Bend Bend;
    private float Length;
    /// <summary>
    /// Place stores the last angle in radians and the arc radius here; d is the distance travelled.
    /// </summary>
    private float Angle,d,r;

    /// <summary>
    /// Pairs a copy with its position in Bend's local space; after Start only Offset.z changes.
    /// </summary>
    private class GameObjectContainer {
        public GameObject Obj;
        public Vector3 Offset;
    }
    public GameObject CarMovementInfo;
	public int TotalDistance;
	public int DistanceBetween;
	public float ScaleVariation;
	public Vector3 PositionVariation = Vector3.zero;
	public bool Rotate;

    private ICarMovementInfo movementInfo;
    private GameObjectContainer[] gocs;
    public float OffsetX;
    public float OffsetZ;

    private Matrix4x4 rotMatrix;
    private Vector3 rotStart;
	
	void Start(){
		
		movementInfo = CarMovementInfo.GetComponent(typeof(ICarMovementInfo)) as ICarMovementInfo;
		if( movementInfo == null ){
			Debug.LogWarning(string.Format("Cannot apply MoveObjectArray on \"{0}\": No ICarMovementInfo found",this.gameObject.name));
			return;
		}
		ScaleVariation = Mathf.Clamp(ScaleVariation,0f,float.MaxValue);
		PositionVariation = new Vector3(Mathf.Abs(PositionVariation.x),Mathf.Abs(PositionVariation.y),Mathf.Abs(PositionVariation.z));
        

        rotMatrix = new Matrix4x4();
        rotMatrix.SetTRS(Vector3.zero, this.gameObject.transform.rotation, Vector3.one);
        rotStart = gameObject.transform.forward;
		int count = Mathf.FloorToInt(TotalDistance/DistanceBetween);
		GameObject[] objs = new GameObject[count];
		objs[0] = gameObject;
		for( int i = 1; i < count; i++ ){
			
			GameObject go = Instantiate(this.gameObject) as GameObject;
			Destroy(go.GetComponent<MoveObjectArrayCircle>());
			go.transform.parent = this.gameObject.transform.parent;
			
			go.transform.position = this.gameObject.transform.position;
			go.transform.rotation = this.gameObject.transform.rotation;
			go.transform.localScale = this.gameObject.transform.localScale;
			
			if( Rotate )
				go.transform.Rotate(new Vector3(0,UnityEngine.Random.value*360,0));
			
			if( ScaleVariation > 0 )
				go.transform.localScale += Vector3.one*(ScaleVariation*2*UnityEngine.Random.value-ScaleVariation);
				
			if( PositionVariation != Vector3.zero )
				go.transform.position += new Vector3(PositionVariation.x*2*UnityEngine.Random.value-PositionVariation.x,PositionVariation.y*2*UnityEngine.Random.value-PositionVariation.y,PositionVariation.z*2*UnityEngine.Random.value-PositionVariation.z);

			objs[i] = go;
		}
        gocs = new GameObjectContainer[count];
        for (int i = 0; i < gocs.Length; i++)
        {
            Vector3 v = objs[i].transform.position;
            // Same spacing as the moving layout with d at zero: i 3, spacing 100 and TotalDistance
            // 1000 give z = 700-300 = 400.
            v.z = TotalDistance - 300 - ((d + i * DistanceBetween) % TotalDistance);
            objs[i].transform.position = v;
            // Captured after z is set, so the stored x and y keep each copy's random position
            // variation.
            gocs[i] = PutInContainer(objs[i]);
        }
	}
	
	void Update () {
		if( movementInfo == null )
			return;

        // Same distance step as the straight version: a speed of 36 adds 20 units per second.
        d += movementInfo.GetVelocityMagnitude() / 3.6f * 2f * Time.deltaTime;
        if (Bend.angle != Angle)
        {
            for (int i = 0; i < gocs.Length; i++)
            {
                // Only the local z is recomputed; x and y stay as captured in Start.
                gocs[i].Offset.z = TotalDistance - 300 - ((d + i * DistanceBetween) % TotalDistance);
                Place(gocs[i]);
            }
        }
	}

    private GameObjectContainer PutInContainer(GameObject gameObject)
    {
        GameObjectContainer goc = new GameObjectContainer();
        goc.Obj = gameObject;
        // The position is converted into Bend's local space, so Place can bend it there and map it
        // back.
        goc.Offset = Bend.gameObject.transform.worldToLocalMatrix.MultiplyPoint(gameObject.transform.position);
        return goc;
    }

    private void Place(GameObjectContainer goc)
    {
        Length = Bend.GetComponent<Renderer>().bounds.size.z;
        Angle = Bend.angle * Mathf.Deg2Rad;
        // Arc length equals radius times angle, so a 60 unit bend at 90 degrees (about 1.571 rad)
        // gives r of about 38.2. An angle of zero gives an infinite r, so a straight bend keeps the
        // offset as it is.
        r = Length / Mathf.Abs(Angle);

        int sgn = (int)Mathf.Sign(Angle);

        // Normalizes local z across the bend's length to 0 at -Length/2 and 1 at +Length/2: Length
        // 60 and z 15 give 0.75.
        float zpos = (goc.Offset.z + Length / 2) / Length;
        // t is the angle on the circle: with Angle at pi/2, zpos 0.5 gives t = pi/4+pi/2-pi/4 =
        // pi/2, and zpos 0.75 gives 3pi/8.
        float t = Mathf.Abs(Angle) * (Angle > 0 ? (1f - zpos) : zpos) + Mathf.PI / 2 * sgn - Mathf.Abs(Angle) / 2;

        // Sideways offset widens or narrows the radius, flipped for negative angles, and
        // subtracting r times the sign shifts the circle's centre so the middle, where t is pi/2,
        // lands at local x equal to the offset x and z 0.
        Vector3 pos = Angle == 0 ? goc.Offset : new Vector3(Mathf.Sin(t) * (r + goc.Offset.x * sgn) - r * Mathf.Sign(Angle),
                                            goc.Offset.y,
                                            Mathf.Cos(t) * (r + goc.Offset.x * sgn));

        // Maps the bent local point back to world space through Bend's transform.
        goc.Obj.transform.position = Bend.transform.localToWorldMatrix.MultiplyPoint(pos);
    }
}
