// Stand-in for the Unity engine (UnityEngine): colliders, raycasts, overlap tests and the trigger
// messages sent after each fixed step. There is no simulated motion.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && go != null && go.activeSelf; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 c;
				Vector3 h;
				Shape(out c, out h);
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}

		// Local center and half size of the shape's box.
		internal abstract void Shape(out Vector3 center, out Vector3 half);

		internal abstract bool Raycast(Ray ray, out float distance, out Vector3 normal);

		// The world point of this collider nearest to p.
		internal abstract Vector3 ClosestPoint(Vector3 p);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Shape(out Vector3 c, out Vector3 half) { c = center; half = size * 0.5f; }

		// Slab test in the box's own (rotated, scaled) frame; distances stay those of the world ray.
		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0;
			normal = Vector3.up;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			Vector3 h = size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					axis = i;
					sign = s;
				}
				tmax = Mathf.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0 || axis < 0) return false;
			distance = tmin;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			Vector3 ls = transform.lossyScale;
			normal = (transform.rotation * new Vector3(n.x / ls.x, n.y / ls.y, n.z / ls.z)).normalized;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p) - center;
			Vector3 h = size * 0.5f;
			for (int i = 0; i < 3; i++) l[i] = Mathf.Clamp(l[i], -h[i], h[i]);
			return transform.TransformPoint(l + center);
		}
	}

	/// <summary>
	/// This stub's sphere has no center offset and always sits at the transform's position, unlike
	/// Unity's SphereCollider, whose center property shifts it.
	/// </summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		internal override void Shape(out Vector3 c, out Vector3 half)
		{
			c = Vector3.zero;
			Vector3 s = transform.lossyScale;
			float r = WorldRadius;
			half = new Vector3(r / Mathf.Abs(s.x), r / Mathf.Abs(s.y), r / Mathf.Abs(s.z));
		}

		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.position;
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction);
			float disc = b * b - (oc.sqrMagnitude - r * r);
			distance = 0;
			normal = Vector3.up;
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0) return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			Vector3 d = p - c;
			return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
		}
	}

	/// <summary>
	/// Only the isKinematic flag is kept, and nothing here ever moves the body. In Unity, a
	/// non-kinematic Rigidbody is moved by gravity and forces on every physics step.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, whereas Unity reads them from the project's
		/// layer settings.
		/// </summary>
		static readonly string[] layers = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "OtherTraffic", "TopLightPotentiallyLit", "TopLightLit", "GUI"
		};

		public static int NameToLayer(string name)
		{
			for (int i = 0; i < layers.Length; i++)
				if (layers[i] == name && name != string.Empty) return i;
			return -1;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<long> contacts = new HashSet<long>();
		static readonly Dictionary<int, Collider> byId = new Dictionary<int, Collider>();

		internal static void Clear() { contacts.Clear(); byId.Clear(); }

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeSelf) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col.Live) list.Add(col);
				}
			}
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }

		// The nearest enabled collider on the mask, triggers included.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			bool found = false;
			float best = distance;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				Vector3 n;
				if (c.Raycast(ray, out d, out n) && d <= best)
				{
					best = d;
					found = true;
					hit.collider = c;
					hit.distance = d;
					hit.normal = n;
					hit.point = ray.GetPoint(d);
				}
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in LiveColliders())
				if ((c.ClosestPoint(position) - position).magnitude <= radius) list.Add(c);
			return list.ToArray();
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (!a.bounds.Intersects(b.bounds)) return false;
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null) return (b.ClosestPoint(a.transform.position) - a.transform.position).magnitude <= sa.WorldRadius;
			if (sb != null) return Overlap(b, a);
			return BoxesOverlap((BoxCollider)a, (BoxCollider)b);
		}

		// Separating axis test of two oriented boxes.
		static bool BoxesOverlap(BoxCollider a, BoxCollider b)
		{
			Vector3[] ax = Axes(a), bx = Axes(b);
			Vector3 ca = a.transform.TransformPoint(a.center), cb = b.transform.TransformPoint(b.center);
			List<Vector3> tests = new List<Vector3>(ax);
			tests.AddRange(bx);
			foreach (Vector3 u in ax)
				foreach (Vector3 v in bx)
				{
					Vector3 c = Vector3.Cross(u.normalized, v.normalized);
					if (c.sqrMagnitude > 1e-6f) tests.Add(c.normalized);
				}
			foreach (Vector3 axis0 in tests)
			{
				Vector3 axis = axis0.normalized;
				float ra = 0, rb = 0;
				foreach (Vector3 u in ax) ra += Mathf.Abs(Vector3.Dot(u, axis));
				foreach (Vector3 v in bx) rb += Mathf.Abs(Vector3.Dot(v, axis));
				if (Mathf.Abs(Vector3.Dot(cb - ca, axis)) > ra + rb) return false;
			}
			return true;
		}

		// The box's half-size edges in world space.
		static Vector3[] Axes(BoxCollider b)
		{
			Vector3 h = b.size * 0.5f;
			Vector3 o = b.transform.TransformPoint(b.center);
			return new Vector3[] {
				b.transform.TransformPoint(b.center + new Vector3(h.x, 0, 0)) - o,
				b.transform.TransformPoint(b.center + new Vector3(0, h.y, 0)) - o,
				b.transform.TransformPoint(b.center + new Vector3(0, 0, h.z)) - o
			};
		}

		// Pairs of a trigger and another collider, one side with a Rigidbody, get OnTriggerEnter,
		// OnTriggerStay and OnTriggerExit on both objects.
		internal static void TriggerPass()
		{
			List<Collider> all = LiveColliders();
			List<Collider> moving = all.FindAll(c => c.attachedRigidbody != null);
			HashSet<long> now = new HashSet<long>();
			foreach (Collider a in moving)
			{
				foreach (Collider b in all)
				{
					if (a == b || (!a.isTrigger && !b.isTrigger)) continue;
					if (b.attachedRigidbody != null && b.id < a.id) continue;
					if (a.attachedRigidbody == b.attachedRigidbody) continue;
					if (!Overlap(a, b)) continue;
					long key = Key(a, b);
					now.Add(key);
					byId[a.id] = a;
					byId[b.id] = b;
					string message = contacts.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Notify(a, b, message);
				}
			}
			foreach (long key in contacts)
			{
				if (now.Contains(key)) continue;
				Collider a, b;
				if (byId.TryGetValue((int)(key >> 32), out a) && byId.TryGetValue((int)(key & 0xffffffff), out b) && a.Live && b.Live)
					Notify(a, b, "OnTriggerExit");
			}
			contacts = now;
		}

		static long Key(Collider a, Collider b)
		{
			Collider lo = a.id < b.id ? a : b, hi = a.id < b.id ? b : a;
			return ((long)lo.id << 32) | (uint)hi.id;
		}

		static void Notify(Collider a, Collider b, string message)
		{
			if (a.Live && b.Live) Engine.SendTo(a.gameObject, message, b);
			if (a.Live && b.Live) Engine.SendTo(b.gameObject, message, a);
		}
	}
}
