// Stand-in for the Unity engine (UnityEngine): cameras, lights, renderers, textures, audio state,
// input, screen, player prefs, resources and the debug log. Nothing is drawn and no sound plays;
// every value the scripts set can be read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool orthographic;
		public float orthographicSize = 1f;
		/// <summary>
		/// Unity's fieldOfView is a settable property that starts at 60. Here it is fixed at 60,
		/// and scripts cannot change it.
		/// </summary>
		const float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (Object o in FindSceneObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float Aspect { get { return Screen.width * rect.width / Mathf.Max(1f, Screen.height * rect.height); } }

		// Viewport coordinates from -1 to 1 within this camera's rect.
		void ToViewport(Vector3 p, out float vx, out float vy)
		{
			vx = ((p.x / Screen.width - rect.x) / rect.width) * 2f - 1f;
			vy = ((p.y / Screen.height - rect.y) / rect.height) * 2f - 1f;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			float vx, vy;
			ToViewport(p, out vx, out vy);
			if (orthographic)
			{
				Vector3 o = transform.position + transform.rotation * new Vector3(vx * orthographicSize * Aspect, vy * orthographicSize, 0);
				return new Ray(o, transform.forward);
			}
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			// Unity starts the perspective ray on the near clip plane. This stub starts it at the
			// camera's position.
			return new Ray(transform.position, transform.rotation * new Vector3(vx * t * Aspect, vy * t, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformDirection(p - transform.position);
			float vx, vy;
			if (orthographic)
			{
				vx = l.x / (orthographicSize * Aspect);
				vy = l.y / orthographicSize;
			}
			else
			{
				float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				vx = l.x / (l.z * t * Aspect);
				vy = l.y / (l.z * t);
			}
			return new Vector3(((vx + 1f) / 2f * rect.width + rect.x) * Screen.width, ((vy + 1f) / 2f * rect.height + rect.y) * Screen.height, l.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] block = new Color[w * h];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) block[i + j * w] = pixels[x + i + (y + j) * width];
			return block;
		}

		/// <summary>
		/// Unity reports an error when the array length differs from width times height. This stub
		/// copies as many colors as fit and leaves the rest unchanged.
		/// </summary>
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		public void Apply() { }

		internal override Object CloneAsset()
		{
			Texture2D t = (Texture2D)base.CloneAsset();
			t.pixels = (Color[])pixels.Clone();
			return t;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Mesh : Object
	{
		/// <summary>
		/// A new Mesh in Unity has no vertices. Here every mesh starts as the eight corners of a
		/// unit cube centred on the origin, so its bounds span -0.5 to 0.5 on each axis.
		/// </summary>
		public Vector3[] vertices = {
			new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f), new Vector3(0.5f, 0.5f, -0.5f),
			new Vector3(-0.5f, -0.5f, 0.5f), new Vector3(0.5f, -0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f), new Vector3(0.5f, 0.5f, 0.5f)
		};

		public Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 v in vertices) b.Encapsulate(v);
				return b;
			}
		}

		/// <summary>
		/// bounds is recomputed from the vertices on every read, so this empty body changes
		/// nothing. In Unity the stored bounds keep their old value until this is called.
		/// </summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		// Copies of the object share the mesh.
		Mesh shared = new Mesh();
		public Mesh mesh { get { return shared; } }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };

		/// <summary>
		/// Unity's material getter makes a copy for this renderer on first use. This stub returns
		/// the array entry itself, so edits reach any renderer given the same Material through
		/// materials.
		/// </summary>
		public Material material { get { return mats[0]; } }
		/// <summary>
		/// Only the array is cloned, and the Material objects inside are shared. Unity's materials
		/// getter instead instantiates copies.
		/// </summary>
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }

		// World bounds of the mesh (a unit box where the object has no mesh filter).
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds local = mf != null ? mf.mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Bounds b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = local.extents;
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Texture cookie;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop is called. Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	// The scenes' fog mode; no script names one.
	public enum FogMode { }

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Reads Resources/<path>.* beside the program.
		public static Object Load(string path, Type type)
		{
			// The type argument is ignored. The first file matching the name with any extension is
			// read as text and returned as a TextAsset, or null if none matches.
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				TextAsset t = new TextAsset { text = File.ReadAllText(file) };
				t.name = Path.GetFileName(path);
				return t;
			}
			return null;
		}
	}

	// Kept in a file: ints and strings, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		public static string FilePath
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (file != null && File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						values[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
					}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		/// <summary>
		/// Unity also writes the preferences when the application quits. This stub writes only
		/// here, and does nothing while FilePath is unset.
		/// </summary>
		public static void Save()
		{
			if (file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		public static IEnumerable<KeyValuePair<string, object>> All() { return Values; }
	}

	public enum KeyCode { DownArrow, RightArrow, LeftArrow }

	// 0, the default, is a device that reports no orientation.
	public enum DeviceOrientation { LandscapeLeft = 1, LandscapeRight }

	// What the player's device reports; the host sets it.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static readonly bool[] mouseHeld = new bool[3];
		static readonly bool[] mouseWas = new bool[3];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; }

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseHeld[b] && !mouseWas[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouseHeld[b] && mouseWas[b]; }

		// Down and up are seen for one frame: the state of the previous frame is kept. The scroll
		// wheel's axis is what it turned in that frame.
		internal static void EndFrame()
		{
			Array.Copy(mouseHeld, mouseWas, 3);
			axes.Remove("Mouse ScrollWheel");
		}

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static float dpi;
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static TextWriter output = Console.Error;

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }

		static void Write(string kind, object message)
		{
			if (output != null) output.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DebugBreak() { }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Box(Rect position, string text, GUIStyle style) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
