// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs (message calls,
// frame stepping, coroutines, destroys, scene loading), Time and Application. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly List<Behaviour> deferredAwake = new List<Behaviour>();
		static readonly List<KeyValuePair<Coroutine, string>> invokes = new List<KeyValuePair<Coroutine, string>>();
		static bool loading;
		static float fixedAccumulator;
		public const float FixedStep = 0.02f;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> Objects() { return new List<GameObject>(objects); }

		// A scene is built by code: the builder creates its objects as the scene file held them.
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		// Clears every object and all engine state (tests start from nothing).
		public static void Reset()
		{
			foreach (GameObject go in Objects())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLoads.Clear();
			invokes.Clear();
			Physics.Clear();
			Time.Reset();
			Application.loadedLevelName = string.Empty;
			fixedAccumulator = 0;
		}

		static bool Live(Behaviour b) { return !b.destroyed && b.go != null && b.go.activeSelf && b.enabled; }

		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (loading)
			{
				deferredAwake.Add(b);
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.go.activeSelf && !b.enabledCalled)
			{
				b.enabledCalled = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Deactivate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (b.enabledCalled)
			{
				b.enabledCalled = false;
				Send(b, "OnDisable");
			}
			coroutines.RemoveAll(co => co.owner == b);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (value && !b.enabledCalled)
			{
				b.enabledCalled = true;
				Send(b, "OnEnable");
			}
			else if (!value && b.enabledCalled)
			{
				b.enabledCalled = false;
				Send(b, "OnDisable");
			}
		}

		internal static void Send(Component c, string message)
		{
			if (c is MonoBehaviour) Messages.Call(c, message, null, false);
		}

		internal static void SendTo(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b is MonoBehaviour && Live(b)) Messages.Call(b, message, arg, false);
			}
		}

		// Objects built while loading get their Awake and OnEnable once the whole scene exists.
		static void FlushDeferred()
		{
			loading = false;
			List<Behaviour> list = new List<Behaviour>(deferredAwake);
			deferredAwake.Clear();
			foreach (Behaviour b in list)
				if (!b.destroyed && b.go.activeSelf) Activate(b);
		}

		public static void Step(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccumulator >= FixedStep - 1e-6f)
			{
				fixedAccumulator -= FixedStep;
				Time.deltaTime = FixedStep;
				Call("FixedUpdate");
				Physics.TriggerPass();
			}
			Time.deltaTime = frameDelta;
			Call("Update");
			RunCoroutines();
			Call("LateUpdate");
			FlushDestroys();
			RunLoads();
			Input.EndFrame();
		}

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects)
			{
				if (!go.activeSelf) continue;
				foreach (Component c in go.components)
				{
					Behaviour b = c as Behaviour;
					if (b is MonoBehaviour && b.enabled && b.awoken) list.Add(b);
				}
			}
			return list;
		}

		// Scripts made during this pass start in the next frame, and none marked for destruction does.
		static void RunStarts()
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.started || !Live(b) || pendingDestroy.Contains(b) || pendingDestroy.Contains(b.go)) continue;
				b.started = true;
				Send(b, "Start");
			}
		}

		static void Call(string message)
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!Live(b) || !b.started) continue;
				Messages.Call(b, message, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			Coroutine co = new Coroutine { owner = owner, resumeAt = Time.time + delay };
			invokes.Add(new KeyValuePair<Coroutine, string>(co, method));
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			co.waitFor = y;
			co.frame = Time.frameCount;
			WaitForSeconds w = y as WaitForSeconds;
			co.resumeAt = w != null ? Time.time + w.seconds : 0;
		}

		static bool Ready(Coroutine co)
		{
			object y = co.waitFor;
			if (Time.frameCount <= co.frame) return false;
			if (y is WaitForSeconds) return Time.time >= co.resumeAt;
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			if (y is Coroutine) return ((Coroutine)y).done;
			// Any other yielded value, WaitForFixedUpdate and WaitForEndOfFrame included, resumes
			// in the next frame's pass after Update here. Unity resumes those after the physics
			// step and after rendering.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed) { coroutines.Remove(co); continue; }
				if (Ready(co)) Advance(co);
			}
			foreach (KeyValuePair<Coroutine, string> inv in invokes.ToArray())
			{
				if (Time.time < inv.Key.resumeAt) continue;
				invokes.Remove(inv);
				if (!inv.Key.owner.destroyed) Messages.Call(inv.Key.owner, inv.Value, null, false);
			}
		}

		internal static void Destroy(Object o, bool immediate)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (!(o is GameObject) && !(o is Component))
			{
				o.destroyed = true;
				return;
			}
			if (immediate) DestroyNow(o);
			else if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void FlushDestroys()
		{
			List<Object> list = new List<Object>(pendingDestroy);
			pendingDestroy.Clear();
			foreach (Object o in list) DestroyNow(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.transform.DetachQuietly();
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)o;
			// Destroying a Transform is silently ignored here; Unity also keeps it but logs an
			// error.
			if (comp is Transform) return;
			DestroyComponent(comp);
			comp.go.components.Remove(comp);
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Deactivate(b);
				if (b.awoken) Send(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add(new KeyValuePair<string, AsyncOperation>((additive ? "+" : "") + name, op));
			return op;
		}

		static void RunLoads()
		{
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				bool additive = load.Key.StartsWith("+");
				LoadNow(additive ? load.Key.Substring(1) : load.Key, additive);
				load.Value.finished = true;
			}
		}

		// Ends the game as Unity does on quit: every object is disabled and destroyed, and the
		// player prefs are written.
		public static void Quit()
		{
			// No OnApplicationQuit message is sent here, unlike Unity, which sends it to every
			// script before quitting.
			foreach (GameObject go in Objects())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			PlayerPrefs.Save();
		}

		// Replaces every object not kept by DontDestroyOnLoad, unless additive, and builds the scene.
		public static void LoadNow(string name, bool additive)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' could not be loaded: no builder of that name");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in Objects())
					if (!go.destroyed && !go.transform.root.gameObject.keep && go.transform.parent == null) DestroyNow(go);
				Application.loadedLevelName = name;
				Time.LevelLoaded();
			}
			loading = true;
			try
			{
				builder();
			}
			finally
			{
				FlushDeferred();
			}
		}
	}

	// Deep copy of a GameObject hierarchy the way Unity serializes it.
	internal static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			GameObject copy = CopyTree(original, null, map, created);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, true);
			}
			copy.name = original.name + "(Clone)";
			foreach (GameObject go in created)
			{
				if (!go.activeSelf) continue;
				foreach (Component c in go.components.ToArray()) Engine.Activate(c);
			}
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelf = src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			created.Add(go);
			if (parent != null)
			{
				go.transform.parent = parent;
			}
			else
			{
				go.transform.localPosition = src.transform.position;
				go.transform.localRotation = src.transform.rotation;
				go.transform.localScale = src.transform.localScale;
			}
			if (parent != null)
			{
				go.transform.localPosition = src.transform.localPosition;
				go.transform.localRotation = src.transform.localRotation;
				go.transform.localScale = src.transform.localScale;
			}
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map, created);
			return go;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized) return false;
			if (engineType) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool component)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace == "UnityEngine" && !(src is MonoBehaviour);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "go" && component) continue;
					if (t == typeof(Behaviour) && f.Name != "isEnabled") continue;
					if (!Serialized(f, engineType || t == typeof(Behaviour))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// A null field of a Serializable class stays null in the copy here, unlike Unity,
			// whose serializer gives such a field a new instance.
			if (v == null) return null;
			Object uo = v as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) list.Add(CopyValue(o, map));
				return list;
			}
			if (!t.IsValueType && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, map, false);
				return n;
			}
			// Any other reference, such as a Dictionary or a class without Serializable, is shared
			// with the copy here. Unity does not serialize such a field, so its clone keeps
			// whatever its own construction gave.
			return v;
		}
	}

	public static class Time
	{
		static float scale = 1f;
		static float levelStart;
		public static float deltaTime { get; internal set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }

		internal static void Advance(float dt)
		{
			deltaTime = dt * scale;
			time += deltaTime;
			frameCount++;
		}

		internal static void LevelLoaded() { levelStart = time; }

		internal static void Reset()
		{
			scale = 1f;
			time = levelStart = 0;
			deltaTime = 0;
			frameCount = 0;
		}
	}

	public enum SystemLanguage { German, English, Chinese, Unknown }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always true here; in Unity this is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		// From the LANG setting: de gives German, zh Chinese, anything else English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				if (lang.StartsWith("de")) return SystemLanguage.German;
				if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
				return SystemLanguage.English;
			}
		}

		static string[] levelOrder = new string[0];
		public static void SetLevelOrder(params string[] names) { levelOrder = names; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		/// <summary>
		/// Indices come from the SetLevelOrder list here, not from the build settings Unity uses.
		/// </summary>
		public static void LoadLevel(int index) { LoadLevel(levelOrder[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(name, true); }
		public static bool CanStreamedLevelBeLoaded(string name) { return Engine.HasScene(name); }
	}
}
