/*
 * Places four fog plane instances as walls around the ground, one for each horizontal direction,
 * and refreshes them every frame. Update calls Place for forward, back, left and right. Place
 * casts a ray from the camera toward a point above the ground's edge and meets it with a plane
 * pushed out by Extends, Depth and Center, then stretches the instance from the hit point to an
 * end point. The XZ gap between opposite hits sets the width of the perpendicular pair, and
 * SetOffset then shifts each plane by Center. Start must run first, because it fills fogPlanes and
 * meshSize.
 */
using UnityEngine;

public class FakeFog : MonoBehaviour
{
	public GameObject FogPlanePrefab;
	public Transform Ground;
	public Transform Cam;
	public Vector3 Center;
	public Vector3 Extends;

	private Bounds groundBounds; 
	private Plane hitPlane;
	private Vector3 meshSize;
	private GameObject[] fogPlanes;

	// Use this for initialization
	void Start ()
	{
		groundBounds = Ground.renderer.bounds;
		hitPlane = new Plane(Vector3.forward, Vector3.zero);
		fogPlanes = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			fogPlanes[i] = Instantiate(FogPlanePrefab) as GameObject;
			fogPlanes[i].transform.parent = transform;
		}
		meshSize = fogPlanes[0].GetComponent<MeshFilter>().mesh.bounds.size;
	}

	public float Depth;
	public bool AlignToCam;

	Vector3 Place(GameObject plane, Vector3 dir)
	{
		Vector3 pos = groundBounds.center;
		pos += Vector3.Scale(dir.normalized, groundBounds.extents);
		pos += Vector3.up * 5;

		Ray ray = new Ray(Cam.position, (pos - Cam.position).normalized);
		Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);

		// The hit plane faces dir. Center is added with its x and z made positive, so dir = back
		// (0,0,-1) adds Center.z, not -Center.z.
		hitPlane.SetNormalAndPosition(dir, (AlignToCam ? Cam.position : Vector3.zero) + Vector3.Scale(dir, Extends) + dir * Depth + Vector3.Scale(new Vector3(Mathf.Abs(dir.x), dir.y, Mathf.Abs(dir.z)), Center));
		float enter;
		hitPlane.Raycast(ray, out enter);

		// A negative entry distance means the plane lies behind the camera ray, so the wall is
		// hidden and the camera position stands in for its hit point.
		if (enter < 0)
		{
			plane.active = false;
			return Cam.position;
		}
		plane.active = true;

		Vector3 hitPos = ray.origin + ray.direction * enter;
		Vector3 endPos = (AlignToCam ? Cam.position : Vector3.zero) + Vector3.Scale(dir, Extends) + Vector3.Scale(new Vector3(Mathf.Abs(dir.x), dir.y, Mathf.Abs(dir.z)), Center);

		// The component across dir is copied from the end point, so the wall lies straight along
		// dir.
		if (dir.x == 0)
			hitPos.x = endPos.x;
		if (dir.z == 0)
			hitPos.z = endPos.z;

		// Every dir has y = 0, so Center.y was left out above and is applied here instead.
		endPos.y = Center.y;

		Debug.DrawLine(endPos, hitPos, Color.green);

		Vector3 planeScale = plane.transform.localScale;
		// The z scale makes the mesh span the hit-to-end distance, and LookAt points local z along
		// that span. For example, a 10-unit mesh and a 25-unit gap give a scale of 2.5.
		planeScale.z = Vector3.Distance(hitPos, endPos) / meshSize.z;
		plane.transform.localScale = planeScale;
		plane.transform.position = hitPos;
		plane.transform.LookAt(endPos, Vector3.up);

		return hitPos;
	}

	// Update is called once per frame
	void Update ()
	{
		// If the forward and back hits are 40 apart, the left and right walls become 40 wide.
		float width1 = DistanceXZ(Place(fogPlanes[0], Vector3.forward), Place(fogPlanes[1], Vector3.back));
		float width2 = DistanceXZ(Place(fogPlanes[2], Vector3.left), Place(fogPlanes[3], Vector3.right));
		SetWidth(fogPlanes[0], width2);
		SetWidth(fogPlanes[1], width2);
		SetWidth(fogPlanes[2], width1);
		SetWidth(fogPlanes[3], width1);

		// This must follow Place, which sets each visible plane to its hit point. The forward and
		// back walls then move by Center.x, and the side walls by Center.z.
		SetOffset(fogPlanes[0], Vector3.right);
		SetOffset(fogPlanes[1], Vector3.right);
		SetOffset(fogPlanes[2], Vector3.forward);
		SetOffset(fogPlanes[3], Vector3.forward);
	}

	void SetOffset(GameObject plane, Vector3 dir)
	{
		Vector3 pos = plane.transform.position;
		pos += Vector3.Scale(dir, Center);
		plane.transform.position = pos;
	}

	void SetWidth(GameObject plane, float width)
	{
		Vector3 scale = plane.transform.localScale;
		scale.x = width / meshSize.x;
		plane.transform.localScale = scale;
	}

	float DistanceXZ(Vector3 a, Vector3 b)
	{
		// Heights are dropped so that only the horizontal gap is measured.
		a.y = 0;
		b.y = 0;
		return Vector3.Distance(a, b);
	}
}
