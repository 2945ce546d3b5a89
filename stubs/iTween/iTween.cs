// Stand-in for the iTween plug-in: value and move tweens that run frame by frame and call their
// methods by name, and paths through nodes, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear, easeInOutQuart }

	string tweenName;
	bool isMove;
	object from, to;
	float time, delay, elapsed;
	LoopType loopType;
	EaseType easeType;
	string onUpdate, onComplete;
	GameObject onUpdateTarget;
	bool isLocal;
	bool backwards;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	static T Get<T>(Hashtable h, string key, T fallback)
	{
		if (!h.ContainsKey(key)) return fallback;
		object v = h[key];
		if (typeof(T) == typeof(float)) return (T)(object)Convert.ToSingle(v);
		return (T)v;
	}

	static iTween Create(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.tweenName = Get<string>(args, "name", null);
		t.time = Get(args, "time", 1f);
		t.delay = Get(args, "delay", 0f);
		t.loopType = Get(args, "loopType", LoopType.none);
		t.easeType = Get(args, "easetype", EaseType.linear);
		t.onUpdate = Get<string>(args, "onupdate", null);
		t.onComplete = Get<string>(args, "oncomplete", null);
		t.onUpdateTarget = Get(args, "onupdatetarget", target);
		return t;
	}

	// Tweens a float or a Vector3 and hands each value to the onupdate method.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Create(target, args);
		t.from = args["from"];
		t.to = args["to"];
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Create(target, args);
		t.isMove = true;
		t.isLocal = Get(args, "islocal", false);
		t.from = t.isLocal ? target.transform.localPosition : target.transform.position;
		t.to = args["position"];
	}

	public static void StopByName(string name)
	{
		foreach (UnityEngine.Object o in FindSceneObjectsOfType(typeof(iTween)))
		{
			iTween t = (iTween)o;
			if (t.tweenName == name) Destroy(t);
		}
	}

	float Ease(float p)
	{
		if (easeType == EaseType.easeInOutQuart)
		{
			p *= 2f;
			if (p < 1f) return 0.5f * p * p * p * p;
			p -= 2f;
			return -0.5f * (p * p * p * p - 2f);
		}
		return p;
	}

	object Value(float p)
	{
		if (from is Vector3) return Vector3.Lerp((Vector3)from, (Vector3)to, p);
		float a = Convert.ToSingle(from), b = Convert.ToSingle(to);
		return a + (b - a) * p;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		float eased = Ease(backwards ? 1f - p : p);
		object v = Value(eased);
		if (isMove)
		{
			if (isLocal) transform.localPosition = (Vector3)v;
			else transform.position = (Vector3)v;
			if (onUpdate != null) onUpdateTarget.SendMessage(onUpdate, null, SendMessageOptions.DontRequireReceiver);
		}
		else if (onUpdate != null)
		{
			onUpdateTarget.SendMessage(onUpdate, v, SendMessageOptions.DontRequireReceiver);
		}
		if (p < 1f) return;
		if (loopType == LoopType.none)
		{
			Destroy(this);
			if (onComplete != null) gameObject.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver);
			return;
		}
		elapsed = delay;
		if (loopType == LoopType.pingPong) backwards = !backwards;
	}

	// Catmull-Rom spline through the nodes, with the end nodes repeated.
	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - cur;
		Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static Vector3[] Controls(Vector3[] path)
	{
		Vector3[] pts = new Vector3[path.Length + 2];
		Array.Copy(path, 0, pts, 1, path.Length);
		pts[0] = pts[1] + (pts[1] - pts[2]);
		pts[pts.Length - 1] = pts[pts.Length - 2] + (pts[pts.Length - 2] - pts[pts.Length - 3]);
		return pts;
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		return Interp(Controls(path), Mathf.Clamp01(percent));
	}

	public static float PathLength(Vector3[] path)
	{
		Vector3[] pts = Controls(path);
		float length = 0;
		Vector3 prev = Interp(pts, 0);
		int samples = path.Length * 20;
		for (int i = 1; i <= samples; i++)
		{
			Vector3 cur = Interp(pts, (float)i / samples);
			length += Vector3.Distance(prev, cur);
			prev = cur;
		}
		return length;
	}
}

// A named path of nodes, found by name.
public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (UnityEngine.Object o in FindSceneObjectsOfType(typeof(iTweenPath)))
		{
			iTweenPath p = (iTweenPath)o;
			if (p.pathName == requestedName) return p.nodes.ToArray();
		}
		Debug.LogWarning("iTweenPath: no path named " + requestedName);
		return null;
	}
}
