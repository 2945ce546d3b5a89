/*
 * Stores one knot of a cubic Bézier path: a point, incoming and outgoing control points, and
 * length fields. Interpolate evaluates the curve from this knot to knot k at t.
 */
using UnityEngine;
using System;

[Serializable]
public class PathKnot
{

	public Vector3 p;
	
	public Vector3 invec;
	public Vector3 outvec;
	
	public float seglength;
	public float length;
	
	private Vector3 tp = Vector3.zero;

	public PathKnot()
	{
		p = new Vector3();
		invec = new Vector3();
		outvec = new Vector3();
		length = 0;
		seglength = 0;
	}

	public Vector3 Interpolate(float t, PathKnot k) {
		float a = 1 - t;
		
		float a2 = a*a;
		float a3 = a2*a;
		
		float t2 = t*t;
		float t3 = t2*t;
        
		// These are the Bernstein weights; at t = 0.5 each end weighs 0.125 and each control point
		// 0.375.
		float ab3 = 3 * a2 * t;
		float a3b = 3 * a * t2;
      
		tp.x = a3 * p.x + ab3 * outvec.x + a3b * k.invec.x + t3 * k.p.x;
		tp.y = a3 * p.y + ab3 * outvec.y + a3b * k.invec.y + t3 * k.p.y;
		tp.z = a3 * p.z + ab3 * outvec.z + a3b * k.invec.z + t3 * k.p.z;
  
		return tp;
	}
}
