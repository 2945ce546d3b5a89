/*
 * Builds the StartScreen scene under its root. It adds two control-mode panels that point at each
 * other, a sound toggle bound to the scene camera, and a reset button whose overlay holds confirm
 * and reject buttons. It also adds an info panel that two TogglePanel buttons open and close,
 * score labels and a pulsing sprite. ScrollList adds a clipped, draggable list in an HD and an SD
 * form with its scroll buttons. TestScripts puts the test objects under a separate Tests object
 * beside the GUI, so they take the root's layer and not the GUI layer.
 */
using UnityEngine;

/// <summary>
/// The "StartScreen" scene: settings, sound, reset of the progress, info panel, scores and the
/// resolution-dependent scroll list; beside them the test scripts for textures and lights.
/// </summary>
public static partial class Scenes
{
	static void StartScreen()
	{
		GameObject root = SceneRoot("StartScreen");
		GameObject gui = Obj("StartScreen GUI", root);
		gui.layer = GuiLayer;
		Camera camera = Obj("StartScreen Camera", gui).AddComponent<Camera>();
		camera.orthographic = true;

		SettingsPanel touch = Button<SettingsPanel>("Panel Touch", gui);
		SettingsPanel tilt = Button<SettingsPanel>("Panel Neigung", gui);
		touch.thisControllmode = SettingsPanel.Controllmode.Touch;
		tilt.thisControllmode = SettingsPanel.Controllmode.Neigung;
		// bgGfx is the sliced sprite that Button already added to each panel.
		touch.bgGfx = touch.GetComponent<UISlicedSprite>();
		tilt.bgGfx = tilt.GetComponent<UISlicedSprite>();
		// Each panel knows the other one, the only link between the two control modes.
		touch.otherPanel = tilt;
		tilt.otherPanel = touch;

		ToggleSound sound = Button<ToggleSound>("Button Sound", gui);
		sound.camera = camera;
		// The sound indicator is the button's own sprite, which switches between the two image
		// names.
		sound.indicator = sound.GetComponent<UISlicedSprite>();
		sound.activeImageName = "Sound an";
		sound.inactiveImageName = "Sound aus";

		ResetData reset = Button<ResetData>("Button Reset", gui);
		reset.uiObject = Obj("Reset Overlay", gui);
		// Confirm and reject are children of the overlay that ResetData holds.
		Button("Button Reset Confirm", reset.uiObject);
		Button("Button Reset Reject", reset.uiObject);

		GameObject info = Obj("Panel Info", gui);
		Label("Label Info", info).text = "Info";
		TogglePanel open = Button<TogglePanel>("Button Open Info", gui);
		// The UIPanel sits on the info object, and the open and close buttons share it.
		open.panel = info.AddComponent<UIPanel>();
		open.function = TogglePanel.Function.Open;
		// The close button lives inside info, so it is hidden and shown together with the panel.
		TogglePanel close = Button<TogglePanel>("Button Close Info", info);
		close.panel = open.panel;
		close.function = TogglePanel.Function.Close;
		// Info is hidden only after it is fully wired. SetActiveRecursively also hides the close
		// button inside it.
		info.SetActiveRecursively(false);

		Label("Label Level", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.Level;
		Label("Label Points", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.Points;
		Label("Label Stars", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.Stars;
		UISprite pulse = Obj("Sprite New", gui).AddComponent<UISprite>();
		pulse.gameObject.AddComponent<Pulse>();

		ScrollList(gui);
		TestScripts(root, camera);
	}

	// A list to scroll, in an HD and an SD form, with its scroll bar and buttons: eight rows
	// (a label's height is its font size), the first at the top of the clip area.
	static void ScrollList(GameObject gui)
	{
		GameObject list = Obj("Scroll Panel", gui);
		UIPanel panel = list.AddComponent<UIPanel>();
		// The starting clip equals sdSettings, and hdSettings doubles every value. In the SD form
		// the clip is 300 high around y -125, so it spans y 25 down to -275. That is less than the
		// 400 units that eight 50-unit rows take, so the list has to scroll.
		panel.clipRange = new Vector4(0, -125, 400, 300);
		UIDraggablePanel draggable = list.AddComponent<UIDraggablePanel>();
		GameObject bar = Obj("Scrollbar", gui);
		draggable.verticalScrollBar = bar.AddComponent<UIScrollBar>();
		bar.AddComponent<ScrollbarHelper>();
		Label("Label Scrollbar Thumb", bar);
		ResolutionSwitchPanel clip = list.AddComponent<ResolutionSwitchPanel>();
		clip.hdSettings = new Vector4(0, -250, 800, 600);
		clip.sdSettings = new Vector4(0, -125, 400, 300);
		// The HD and SD row sets below are handed to this switch as one object each.
		ResolutionSwitch resolution = list.AddComponent<ResolutionSwitch>();
		GameObject hd = Obj("List HD", list);
		GameObject sd = Obj("List SD", list);
		for (int i = 0; i < 8; i++)
		{
			Transform row = Label("Label HD " + i, hd).transform;
			// HD rows are 100 apart and 100 high (y 0 to -700), and SD rows are 50 apart and 50
			// high (y 0 to -350). Each row's spacing equals its height, so the rows touch without
			// overlapping.
			row.localPosition = new Vector3(0, -i * 100, 0);
			row.localScale = new Vector3(100, 100, 1);
			row = Label("Label SD " + i, sd).transform;
			row.localPosition = new Vector3(0, -i * 50, 0);
			row.localScale = new Vector3(50, 50, 1);
		}
		resolution.hdObject = new GameObject[] { hd };
		resolution.sdObject = new GameObject[] { sd };

		ScrollButton down = Button<ScrollButton>("Button Scroll Down", gui);
		down.scrollPanel = draggable;
		// The two buttons differ only in sign: +20 scrolls down and -20 scrolls up.
		down.ScrollPower = 20;
		ScrollButton up = Button<ScrollButton>("Button Scroll Up", gui);
		up.scrollPanel = draggable;
		up.ScrollPower = -20;
		GameObject sized = Button("Button Sized", gui);
		sized.AddComponent<UpdateCollider>();
		GameObject background = Obj("Background", sized);
		// The background is the only sized widget under the button: 200 by 40, anchored at its
		// bottom left.
		background.transform.localScale = new Vector3(200, 40, 1);
		background.AddComponent<UISlicedSprite>().pivot = UIWidget.Pivot.BottomLeft;
	}

	// Scripts that test drawing on textures, the top light, colliders and cameras.
	static void TestScripts(GameObject root, Camera source)
	{
		GameObject tests = Obj("Tests", root);
		TextureTest texture = Box("Texture Test", tests, Vector3.zero, Vector3.one).AddComponent<TextureTest>();
		texture.r1 = texture.GetComponent<Renderer>();
		// A 16 by 16 texture with UV bounds 0.25 to 0.75 on both axes, which is the middle half:
		// texels 4 to 12 of each side.
		texture.TTexture = new Texture2D(16, 16);
		texture.TTexture.name = "Test Texture";
		texture.TBounds = new TextureBoundsUV() { XMin = 0.25f, XMax = 0.75f, YMin = 0.25f, YMax = 0.75f };

		LightBugTest bug = Obj("Light Bug Test", tests).AddComponent<LightBugTest>();
		// The top light starts 10 units above the Tests object.
		bug.TopLight = Obj("Test TopLight", tests, new Vector3(0, 10, 0)).AddComponent<Light>();
		// The height slider calls OnSlider0Change and the tilt slider calls OnSlider1Change, both
		// on the bug object.
		UISlider height = Slider("Slider Light Height", tests, 200);
		height.eventReceiver = bug.gameObject;
		height.functionName = "OnSlider0Change";
		UISlider angle = Slider("Slider Light Tilt", tests, 200);
		angle.eventReceiver = bug.gameObject;
		angle.functionName = "OnSlider1Change";

		// The box is scaled 2 by 3 by 4, so each axis has its own size.
		Box("Cube Test", tests, Vector3.zero, new Vector3(2, 3, 4)).AddComponent<CubeTest>();

		GameObject viewport = Obj("Viewport Camera", tests);
		viewport.AddComponent<Camera>();
		UIViewport view = viewport.AddComponent<UIViewport>();
		view.sourceCamera = source;
		// The viewport corners sit one unit in front, half a unit from the centre on each axis, in
		// Tests' local space.
		view.topLeft = Obj("Viewport Top Left", tests, new Vector3(-0.5f, 0.5f, 1)).transform;
		view.bottomRight = Obj("Viewport Bottom Right", tests, new Vector3(0.5f, -0.5f, 1)).transform;

		GameObject projector = Obj("Projector", tests, new Vector3(50, 0, 0));
		projector.AddComponent<BoxCollider>().isTrigger = true;
		projector.AddComponent<ProjectorTrigger>();
		// The box shares the projector's position at x 50, so the two overlap from the start. In
		// Unity a trigger reports contacts only when one side has a Rigidbody, which the box
		// supplies.
		GameObject lit = Box("Lit Object", tests, new Vector3(50, 0, 0), Vector3.one);
		lit.layer = LayerMask.NameToLayer("TopLightPotentiallyLit");
		lit.AddComponent<Rigidbody>();
	}
}
