// Stand-in for the iTween plug-in: value and move tweens that run frame by frame and call their
// methods by name, and paths through nodes, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop }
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
		object v = Value(Ease(p));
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
	}

	// The path is a smooth curve through every node: between two nodes a cubic that leaves each
	// node along the line from the node before it to the node after it (at an end, toward its
	// neighbour).
	static Vector3 Heading(Vector3[] path, int node)
	{
		int before = Mathf.Max(node - 1, 0), after = Mathf.Min(node + 1, path.Length - 1);
		return (path[after] - path[before]) / (after - before);
	}

	// The point (or, with slope, the rate of change) at u from 0 to 1 between nodes k and k + 1.
	static Vector3 Between(Vector3[] path, int k, float u, bool slope)
	{
		Vector3 leave = Heading(path, k), arrive = Heading(path, k + 1), chord = path[k + 1] - path[k];
		Vector3 bend = 3f * chord - 2f * leave - arrive, twist = leave + arrive - 2f * chord;
		if (slope) return leave + 2f * u * bend + 3f * u * u * twist;
		return path[k] + u * (leave + u * (bend + u * twist));
	}

	// percent shares the curve among the stretches by their straight lengths.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float total = 0;
		for (int k = 0; k + 1 < path.Length; k++) total += Vector3.Distance(path[k], path[k + 1]);
		float left = Mathf.Clamp01(percent) * total;
		int at = 0;
		for (; at + 2 < path.Length && left > Vector3.Distance(path[at], path[at + 1]); at++) left -= Vector3.Distance(path[at], path[at + 1]);
		float stretch = Vector3.Distance(path[at], path[at + 1]);
		return Between(path, at, stretch > 0 ? Mathf.Clamp01(left / stretch) : 0f, false);
	}

	// Each stretch's length is the integral of its speed, by Gauss' three-point rule.
	public static float PathLength(Vector3[] path)
	{
		float length = 0, off = Mathf.Sqrt(0.6f) / 2f;
		for (int k = 0; k + 1 < path.Length; k++)
			length += (5f * Between(path, k, 0.5f - off, true).magnitude + 8f * Between(path, k, 0.5f, true).magnitude + 5f * Between(path, k, 0.5f + off, true).magnitude) / 18f;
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
