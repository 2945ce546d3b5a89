/*
 * Holds the helpers that every scene builder uses, and the Main scene itself. Register gives
 * Application the level order and maps each scene name to its builder, which Engine runs when that
 * scene loads. Obj parents a new object and copies the parent's layer, and Label, Button and Box
 * build on it; Button then moves the object to the GUI layer and adds a collider and a sliced
 * sprite. SceneRoot adds a language manager only when none exists yet, while Main always builds
 * one at the top level. The text table comes from a tab-separated Texts resource.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code with what their scripts look up or are wired to; the art is blank
/// (unit boxes, blank textures, silent clips).
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		// Application.LoadLevel(int) indexes this list, so LoadLevel(2) loads "MapBuilder".
		Application.SetLevelOrder("Main", "StartScreen", "MapBuilder", "Game", "Demo GUI");
		Engine.RegisterScene("Main", MainScene);
		Engine.RegisterScene("StartScreen", StartScreen);
		Engine.RegisterScene("Game", GameScene);
		Engine.RegisterScene("MapBuilder", MapBuilderScene);
		RegisterDemos();
	}

	static readonly int GuiLayer = LayerMask.NameToLayer("GUI");

	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			// Children take their parent's layer, so every object under a GUI object sits on the
			// GUI layer even when it is not a button.
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static UILabel Label(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<UILabel>();
	}

	// A GUI button: a box on the GUI layer that presses reach.
	public static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.layer = GuiLayer;
		go.AddComponent<BoxCollider>();
		go.AddComponent<UISlicedSprite>();
		return go;
	}

	public static T Button<T>(string name, GameObject parent) where T : Component
	{
		return Button(name, parent).AddComponent<T>();
	}

	public static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size)
	{
		GameObject go = Obj(name, parent, position);
		go.transform.localScale = size;
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>();
		return go;
	}

	// A scene's root; a scene loaded alone, without "Main", brings its own texts.
	public static GameObject SceneRoot(string name)
	{
		GameObject root = new GameObject(name);
		root.AddComponent<SceneRoot>();
		// Only a scene loaded without Main finds no LanguageManager, so only such a scene builds
		// its own texts here.
		if (Object.FindObjectOfType(typeof(LanguageManager)) == null) Language(root);
		return root;
	}

	static void Language(GameObject parent)
	{
		GameObject language = Obj("LanguageManager", parent);
		LanguageContainer container = language.AddComponent<LanguageContainer>();
		container.Textdata = Texts();
		language.AddComponent<LanguageManager>().myLanguageContainer = container;
	}

	// The text table of src/Resources, which the scene held.
	static TextContainer[] Texts()
	{
		List<TextContainer> rows = new List<TextContainer>();
		TextAsset asset = (TextAsset)Resources.Load("Texts", typeof(TextAsset));
		foreach (string line in asset.text.Split('\n'))
		{
			// The trailing \r is cut before splitting, so CRLF line ends don't stay on the Chinese
			// column.
			string[] p = line.TrimEnd('\r').Split('\t');
			// Only lines with exactly three fields become rows, in German, English, Chinese order.
			// Blank lines, and lines with two or four fields, are dropped.
			if (p.Length == 3) rows.Add(new TextContainer() { textDe = p[0], textEn = p[1], textCn = p[2] });
		}
		return rows.ToArray();
	}

	static void MainScene()
	{
		new GameObject("GameState").AddComponent<GameState>();

		// A null parent leaves the language object at the top level of Main.
		Language(null);

		GameObject gui = new GameObject("GUI Camera");
		gui.layer = GuiLayer;
		gui.AddComponent<Camera>().orthographic = true;
		gui.AddComponent<CameraFogDisabler>();

		// The screen blanker starts fully transparent.
		Obj("Screenblanker", gui).AddComponent<UITexture>().alpha = 0;
		GameObject indicator = Obj("Loading Indicator", gui);
		indicator.AddComponent<LoadingRotator>();
		Obj("Loading Sprite", indicator).AddComponent<UISprite>().spriteName = "Loading";
		Obj("Sprite (Loading)", gui).AddComponent<UISprite>().enabled = false;

		GameObject loader = new GameObject("SceneLoader");
		SceneLoader sceneLoader = loader.AddComponent<SceneLoader>();
		SceneLoaderSignalizer signalizer = loader.AddComponent<SceneLoaderSignalizer>();
		// The loader is pointed at StartScreen, the next name in the level order.
		signalizer.levelName = "StartScreen";
		signalizer.mySceneLoader = sceneLoader;

		new GameObject("CapFPS").AddComponent<CapFPS>();
	}
}
