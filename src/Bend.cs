/*
 * Bends a mesh whenever its angle changes. Start keeps the original vertices and the z length.
 * Update rebuilds the vertices from the originals only when angle differs from the last bent
 * value. That value starts as NaN, which equals nothing, so the first Update always bends.
 */
using UnityEngine;

/// <summary>
/// Bends its mesh along z over angle degrees, on the arc MoveObjectArrayCircle places objects on.
/// </summary>
public class Bend : MonoBehaviour
{
	public float angle;

	Mesh mesh;
	Vector3[] original;
	float length;
	float bentAngle = float.NaN;

	void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		original = mesh.vertices;
		length = mesh.bounds.size.z;
	}

	void Update()
	{
		if (angle == bentAngle) return;
		bentAngle = angle;

		float a = angle * Mathf.Deg2Rad;
		Vector3[] vertices = new Vector3[original.Length];
		for (int i = 0; i < original.Length; i++)
		{
			Vector3 v = original[i];
			if (a == 0)
			{
				vertices[i] = v;
				continue;
			}
			// The radius makes the arc as long as the mesh: length 10 at 90° gives r = 10 / 1.571
			// ≈ 6.37. Each vertex's x moves it to a wider or narrower radius.
			float r = length / Mathf.Abs(a);
			float sgn = Mathf.Sign(a);
			float zpos = (v.z + length / 2) / length;
			float t = Mathf.Abs(a) * (a > 0 ? (1f - zpos) : zpos) + Mathf.PI / 2 * sgn - Mathf.Abs(a) / 2;
			vertices[i] = new Vector3(Mathf.Sin(t) * (r + v.x * sgn) - r * sgn, v.y, Mathf.Cos(t) * (r + v.x * sgn));
		}
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}
}
