/*
 * Checks the start screen and what it carries on: control mode and sound choices kept in player
 * prefs, saved progress and its reset, scene loading behind the blanker, the texture and light
 * test scripts, and the info panel's scrolling resolution list.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests
{
	[Fact]
	public void TheControlModeChosenDecidesButtonsOrTilt()
	{
		World.Start();
		World.Do("press Panel Touch");
		// The chosen panel takes the highlight sprite and the other the black one, and the choice
		// is saved as Touch.
		Assert.Equal("Button_hilight", World.Find<UISlicedSprite>("Panel Touch").spriteName);
		Assert.Equal("Button Schwarz", World.Find<UISlicedSprite>("Panel Neigung").spriteName);
		Assert.Equal("Touch", PlayerPrefs.GetString("ControlMode"));
		World.Do("scene Game");
		Assert.NotNull(GameObject.Find("Button Left"));

		World.Do("scene StartScreen");
		World.Do("press Panel Neigung");
		Assert.Equal("Button_hilight", World.Find<UISlicedSprite>("Panel Neigung").spriteName);
		Assert.Equal("Button Schwarz", World.Find<UISlicedSprite>("Panel Touch").spriteName);
		World.Do("scene Game");
		Assert.Null(GameObject.Find("Button Left"));
		World.Run(4);
		Transform car = GameObject.Find("MainCar").transform;
		// Tilting by -0.5 and 0.5 turns the car's yaw into the range 270 to 359, to the left.
		World.Do("tilt -0.5 0.5");
		Assert.True(car.eulerAngles.y > 270 && car.eulerAngles.y < 359);
	}

	[Fact]
	public void TheSoundChoiceFlipsAndSurvivesARestart()
	{
		World.Start();
		World.Do("press Button Sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Sound aus", World.Find<UISlicedSprite>("Button Sound").spriteName);
		// The muted state outlives a restart, and a second press sets the volume back to 1.
		World.Restart();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Sound aus", World.Find<UISlicedSprite>("Button Sound").spriteName);
		World.Do("press Button Sound");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void TheSavedProgressIsShownAndCanBeReset()
	{
		World.Start();
		PlayerPrefs.SetInt("level", 3);
		PlayerPrefs.SetInt("points", 1200);
		PlayerPrefs.SetInt("stars", 9);
		PlayerPrefs.SetInt("unlockedLevel", 3);
		PlayerPrefs.Save();
		World.Restart();
		Assert.Equal("3", World.Text("Label Level"));
		Assert.Equal("1200", World.Text("Label Points"));
		Assert.Equal("9", World.Text("Label Stars"));

		Assert.Null(GameObject.Find("Reset Overlay"));
		World.Do("press Button Reset");
		Assert.NotNull(GameObject.Find("Reset Overlay"));
		// Reject only closes the overlay; Confirm closes it and resets points to 0, the level to 1
		// and stars to 5.
		World.Do("call Button Reset Reject");
		Assert.Null(GameObject.Find("Reset Overlay"));
		World.Do("press Button Reset");
		World.Do("call Button Reset Confirm");
		Assert.Null(GameObject.Find("Reset Overlay"));
		Assert.Equal(0, PlayerPrefs.GetInt("points"));
		Assert.Equal(1, GameState.instance.unlockedLevel);
		Assert.Equal("1", World.Text("Label Level"));
		Assert.Equal("0", World.Text("Label Points"));
		Assert.Equal("5", World.Text("Label Stars"));
	}

	[Fact]
	public void SubScenesAreLoadedBehindTheBlankerAndScenesAloneRun()
	{
		World.Start();
		SceneLoader loader = Commands.RootLoader();
		loader.LoadScene("MapBuilder");
		// The loading sprite shows at once and is gone half a second later, with the blanker faded
		// to 0.
		Assert.NotNull(GameObject.Find("Loading Sprite"));
		World.Run(0.5f);
		Assert.Equal("MapBuilder", loader.CurrentSceneName);
		Assert.Null(GameObject.Find("StartScreen"));
		Assert.Null(GameObject.Find("Loading Sprite"));
		Assert.NotNull(GameObject.Find("Loading Indicator"));
		Assert.Equal(0f, World.Find<UITexture>("Screenblanker").alpha);

		loader.LoadScene("Game");
		// The second of two requests made at once wins: Demo GUI is loaded and no Game scene is
		// left.
		loader.LoadScene("Demo GUI");
		World.Run(1);
		Assert.Equal("Demo GUI", loader.CurrentSceneName);
		Assert.Null(GameObject.Find("Game"));

		// The road pool of a race outlives the load of the next race alone.
		loader.LoadScene("Game");
		World.Run(1);
		// ChangeScene shows its own loading sprite, and 1.5 seconds on the race has begun its
		// countdown with the pool in place.
		SceneManager.instance.ChangeScene(SceneManager.Scenes.Game);
		Assert.True(World.Find<UISprite>("Sprite (Loading)").enabled);
		World.Run(1.5f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Pool"));
		Assert.Equal("Achtung...", World.Text("Label Message"));

		SceneManager.instance.ChangeScene(SceneManager.Scenes.AFS);
		World.Run(0.5f);
		Assert.Null(GameObject.Find("Game"));
		Assert.Equal("Demo - AFS", World.Text("Label TempGUI"));
	}

	[Fact]
	public void TheTestScriptsDrawOnACopyAndMoveTheLight()
	{
		World.Start();
		TextureTest test = World.Find<TextureTest>("Texture Test");
		Texture2D drawn = (Texture2D)test.r1.material.mainTexture;
		// The script draws on a copy of TTexture, leaving the original clear where the copy is
		// red.
		Assert.NotSame(test.TTexture, drawn);
		Color[] pixels = drawn.GetPixels(0, 0, 16, 16);
		Assert.Equal(Color.red, pixels[3 + 8 * 16]);
		Assert.Equal(Color.red, pixels[11 + 0 * 16]);
		Assert.Equal(Color.red, pixels[8 + 3 * 16]);
		Assert.Equal(Color.red, pixels[15 + 11 * 16]);
		Assert.Equal(Color.clear, pixels[8 + 8 * 16]);
		Assert.Equal(Color.clear, test.TTexture.GetPixels(0, 0, 16, 16)[3 + 8 * 16]);

		World.Do("slider Slider Light Height 1");
		World.Do("slider Slider Light Tilt 1");
		Transform light = GameObject.Find("Test TopLight").transform;
		// Both sliders at 1 raise the light to a height of 60 and tilt it 90 degrees from forward,
		// and the test object then lies on the lit layer.
		Assert.Equal(60, light.position.y, 3);
		Assert.Equal(90, Vector3.Angle(light.forward, Vector3.forward), 1);
		Assert.Equal(LayerMask.NameToLayer("TopLightLit"), GameObject.Find("Lit Object").layer);

		// The collider fits the 200 by 40 background, its centre at half the width and height.
		Assert.Equal(new Vector3(200, 40, 1), World.Find<BoxCollider>("Button Sized").size);
		Assert.Equal(new Vector3(100, 20, 0), World.Find<BoxCollider>("Button Sized").center);
		// A centred sprite's collider stands on the sprite.
		Transform background = GameObject.Find("Button Sized").transform.FindChild("Background");
		background.GetComponent<UISlicedSprite>().pivot = UIWidget.Pivot.Center;
		background.localPosition = new Vector3(5, 6, 0);
		World.Run(0.1f);
		Assert.Equal(new Vector3(5, 6, 0), World.Find<BoxCollider>("Button Sized").center);
		Rect rect = World.Find<Camera>("Viewport Camera").rect;
		Assert.True(rect.width > 0 && rect.width < 1);
	}

	[Fact]
	public void TheInfoPanelOpensAndClosesAndTheListOfTheScreensResolutionScrolls()
	{
		World.Start();
		Assert.Null(GameObject.Find("Panel Info"));
		World.Do("press Button Open Info");
		Assert.NotNull(GameObject.Find("Panel Info"));
		World.Do("press Button Close Info");
		Assert.Null(GameObject.Find("Panel Info"));

		// 768 pixels high at no known DPI: the SD list.
		Assert.NotNull(GameObject.Find("List SD"));
		Assert.Null(GameObject.Find("List HD"));
		// Eight rows 50 apart in a 300-high clip: the list stops where its last row is shown.
		Transform list = GameObject.Find("Scroll Panel").transform;
		UIScrollBar bar = World.Find<UIScrollBar>("Scrollbar");
		World.Do("press Button Scroll Down");
		// The rows fill 400 against the 300 clip, so the list scrolls at most 100; one press moves
		// it partway, and the bar's value is the position over 100.
		Assert.InRange(list.localPosition.y, 1, 99);
		Assert.Equal(list.localPosition.y / 100, bar.scrollValue, 3);
		for (int i = 0; i < 3; i++) World.Do("press Button Scroll Down");
		World.Run(2);
		// Three more presses and 2 seconds stop it at 100, with the bar at 1; one press up returns
		// both to 0.
		Assert.Equal(100, list.localPosition.y, 3);
		Assert.Equal(1, bar.scrollValue, 3);
		World.Do("press Button Scroll Up");
		World.Run(2);
		Assert.Equal(0, list.localPosition.y, 3);
		Assert.Equal(0, bar.scrollValue, 3);

		// At 160 DPI the rebuilt start screen shows the HD list; the DPI goes back to 0 once that
		// scene is built.
		Screen.dpi = 160;
		World.Do("scene MapBuilder");
		World.Do("scene StartScreen");
		Screen.dpi = 0;
		Assert.NotNull(GameObject.Find("List HD"));
		Assert.Null(GameObject.Find("List SD"));
	}
}
