/*
 * Runs the scenes from one-line text commands. Execute splits off the verb, finds its targets by
 * name, and acts like a player: it sends NGUI-style messages such as OnPress, OnClick and OnDrop,
 * or it sets fields of Input for keys, mouse, scroll and tilt. After acting it lets frames run
 * through Wait, so the game has reacted before the next command comes. Show and prefs print state
 * back to the console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The typed commands: what a player does with touch, keys and the menu buttons.
/// </summary>
public static class Commands
{
	// Runs frames for a while; the host in real time, tests with fixed steps.
	public static Action<float> Wait = Program.RunFor;

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		// GameObject.Find only sees active objects, so a hidden button fails here with its name in
		// the message rather than as a null reference later.
		if (go == null) throw new ArgumentException("no active object named \"" + name + "\"");
		return go;
	}

	// NAME ... NUMBER: the name may hold spaces, the number comes last.
	static void Split(string rest, out string name, out float number)
	{
		// Cutting at the last space lets names hold spaces: "Button Light 2.5" gives name "Button
		// Light" and 2.5. With no space at all, Substring gets -1 and throws.
		int cut = rest.LastIndexOf(' ');
		name = rest.Substring(0, cut);
		number = Number(rest.Substring(cut + 1));
	}

	/// <summary>
	/// An unknown verb prints one line and returns. A malformed argument throws from parsing or
	/// from Find.
	/// </summary>
	public static void Execute(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		string name;
		float number;
		switch (verb)
		{
		case "scene":
			RootLoader().LoadScene(rest);
			Wait(0.5f);
			break;
		case "wait":
			Wait(Number(rest));
			break;
		case "press":
			Press(Find(rest), 0);
			break;
		case "hold":
			Split(rest, out name, out number);
			Press(Find(name), number);
			break;
		case "drop":
			// Everything before " onto " is the dragged item, and everything after those six
			// characters is the target. The target gets OnDrop with the item as its argument.
			int onto = rest.IndexOf(" onto ", StringComparison.Ordinal);
			GameObject item = Find(rest.Substring(0, onto));
			Find(rest.Substring(onto + 6)).SendMessage("OnDrop", item, SendMessageOptions.DontRequireReceiver);
			Wait(0.1f);
			break;
		case "slider":
			Split(rest, out name, out number);
			Find(name).GetComponent<UISlider>().sliderValue = number;
			Wait(0.5f);
			break;
		case "key":
			Split(rest, out name, out number);
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
			Input.keysHeld.Add(key);
			Wait(number);
			Input.keysHeld.Remove(key);
			break;
		case "drag":
			string[] at = rest.Split(' ');
			Vector3 from = new Vector3(Number(at[0]), Number(at[1]), 0), to = new Vector3(Number(at[2]), Number(at[3]), 0);
			Input.mousePosition = from;
			Input.mouseHeld[0] = true;
			Wait(0.1f);
			// The pointer moves in five steps, 0.05 s apart, while button 0 is down. For "0 0 100
			// 50" it passes 20,10 then 40,20 and ends at 100,50.
			for (int i = 1; i <= 5; i++)
			{
				Input.mousePosition = Vector3.Lerp(from, to, i / 5f);
				Wait(0.05f);
			}
			Input.mouseHeld[0] = false;
			Wait(0.1f);
			break;
		case "scroll":
			Input.axes["Mouse ScrollWheel"] = Number(rest);
			Wait(0.1f);
			break;
		case "tilt":
			Split(rest, out name, out number);
			// Here the first word is the sideways acceleration, not a name. "tilt -0.5 2" sets x
			// to -0.5 for two seconds and then back to zero.
			Input.acceleration = new Vector3(Number(name), 0, 0);
			Wait(number);
			Input.acceleration = Vector3.zero;
			break;
		case "call":
			int cut = rest.LastIndexOf(' ');
			Find(rest.Substring(0, cut)).SendMessage(rest.Substring(cut + 1), null, SendMessageOptions.DontRequireReceiver);
			Wait(0.1f);
			break;
		case "show":
			Console.Out.Write(Show());
			break;
		case "prefs":
			foreach (KeyValuePair<string, object> kv in PlayerPrefs.All()) Console.Out.WriteLine(kv.Key + " = " + kv.Value);
			break;
		default:
			Console.Out.WriteLine("unknown command: " + verb);
			break;
		}
	}

	// The loader of the "Main" scene, as the menu buttons reach it.
	public static SceneLoader RootLoader()
	{
		// Only an object whose type is exactly SceneLoader is taken. Objects whose type merely
		// derives from it are skipped.
		foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(SceneLoader)))
			if (o.GetType() == typeof(SceneLoader)) return (SceneLoader)o;
		throw new InvalidOperationException("no SceneLoader");
	}

	// As NGUI's input does: OnPress(true), and after the hold OnPress(false) and OnClick.
	public static void Press(GameObject go, float seconds)
	{
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// At least 0.05 s passes between press and release, so a plain "press" still spans frames.
		Wait(Math.Max(seconds, 0.05f));
		// The handlers, or the frames waited, can deactivate the object. In that case neither the
		// release nor the click is sent.
		if (go.active) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (go.active) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Wait(0.1f);
	}

	// Each active label with its text, then the objects that take presses.
	public static string Show()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		List<string> pressable = new List<string>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(MonoBehaviour)))
		{
			MonoBehaviour b = (MonoBehaviour)o;
			if (b is UILabel && b.enabled && Shown(b.transform)) s.AppendLine("label " + (b.transform.parent != null ? b.transform.parent.name + "/" : "") + b.name + ": " + ((UILabel)b).text);
			string n = b.name;
			// Each name is listed once, so several pressable objects that share a name show as one
			// entry.
			if (!pressable.Contains(n) && Shown(b.transform) && TakesPresses(b)) pressable.Add(n);
		}
		s.AppendLine("pressable: " + string.Join(" | ", pressable));
		foreach (UnityEngine.Object o in UnityEngine.Object.FindSceneObjectsOfType(typeof(Camera)))
			if (((Camera)o).enabled && Shown(((Camera)o).transform)) s.AppendLine("camera " + o.name + ": " + ((Camera)o).transform.position);
		return s.ToString();
	}

	// Under an inactive object nothing is drawn.
	static bool Shown(Transform t)
	{
		for (; t != null; t = t.parent)
			if (!t.gameObject.active) return false;
		return true;
	}

	static bool TakesPresses(MonoBehaviour b)
	{
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		// GetMethod does not return private methods declared on a base class, so each type up to
		// MonoBehaviour is asked in turn.
		for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			if (t.GetMethod("OnPress", all) != null || t.GetMethod("OnClick", all) != null || t.GetMethod("OnDrop", all) != null) return true;
		return false;
	}
}
