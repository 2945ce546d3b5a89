/*
 * Drives the Demo GUI scene through World's script commands and checks two things: that each demo
 * button loads its demo, and that each demo's sliders, buttons and touch points change the labels,
 * cookies, camera and panels as expected. Every test except the first begins with Demo. Demo
 * starts the world, loads the Demo GUI scene, presses one button and runs half a second so that
 * demo is loaded before the test acts. Numeric checks use xUnit's precision argument, which
 * compares values rounded to that many decimal places.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DemoTests
{
	static void Demo(string button)
	{
		World.Start();
		World.Do("scene Demo GUI");
		World.Do("press Button " + button);
		World.Run(0.5f);
	}

	/// <summary>
	/// The name of the top cookie that the car's SharedLightController reports. The tests compare
	/// it with the cookie each light state should show.
	/// </summary>
	static string Cookie()
	{
		return World.Find<SharedLightController>("Car").GetTopCookie().name;
	}

	[Fact]
	public void EachDemoButtonLoadsItsDemoAndTheLabelsNameIt()
	{
		World.Start();
		World.Do("scene Demo GUI");
		// Before any demo is chosen, the level label holds a single space.
		Assert.Equal(" ", World.Text("Label Level Name"));
		string[] buttons = { "AFS", "aHDG", "vHDG", "curve light", "turn light", "MatrixLED", "Lichtquellen" };
		string[] names = { "AFS", "aHDG", "vHDG", "Kurvenlicht", "Abbiegelicht", "Matrix LED", "Lichtquellen" };
		int loads = 0;
		// Counts LoadingCompleted events so the last checks can prove exactly one load per button,
		// even for a press held half a second.
		World.Find<DemoSceneLoader>("DemoSceneLoader").LoadingCompleted += () => loads++;
		for (int i = 0; i < buttons.Length; i++)
		{
			// Each click, a long one too, loads its demo once.
			World.Do("hold Button " + buttons[i] + " 0.5");
			World.Run(0.5f);
			Assert.Equal(names[i], World.Text("Label Level Name"));
			// GameObject.Find only returns active objects, so the scene the loader names must be
			// present and active.
			Assert.NotNull(GameObject.Find(World.Find<DemoSceneLoader>("DemoSceneLoader").CurrentSceneName));
		}
		Assert.Equal(buttons.Length, loads);
		Assert.Equal("Lichtquellen", World.Text("Label Long Level Name"));
		// Null here means the start object is either gone or inactive after the demos have loaded.
		Assert.Null(GameObject.Find("Demo GUI start"));
	}

	[Fact]
	public void TheAfsSliderSetsTheSpeedAndTheModeFollowsIt()
	{
		Demo("AFS");
		Assert.Equal("Stadt", World.Text("Label Licht"));
		World.Do("slider Slider 0.2");
		World.Run(3);
		Assert.Equal("68 km/h", World.Text("Label Speed"));
		Assert.Equal("Landstraße", World.Text("Label Licht"));
		Assert.Equal("Cookie Country", Cookie());
		World.Do("slider Slider 0.5");
		World.Run(3);
		Assert.Equal("155 km/h", World.Text("Label Speed"));
		Assert.Equal("Autobahn", World.Text("Label Licht"));

		// The Light button toggles between Halogen and the AFS mode, and the label follows the
		// mode. While Halogen is on, the button's LightStatus is false.
		World.Do("press Button Light");
		Assert.Equal("Halogen", World.Text("Label Licht"));
		Assert.Equal(LightManager.LightSystem.Halogen, World.Find<LightManager>("Car").Mode);
		Assert.False(World.Find<DemoButton>("Button Light").LightStatus);
		World.Do("press Button Light");
		Assert.Equal("Autobahn", World.Text("Label Licht"));
		Assert.Equal(LightManager.LightSystem.AFS, World.Find<LightManager>("Car").Mode);
	}

	[Fact]
	public void TheAdaptiveCutOffLineDimsForTheNearCar()
	{
		Demo("aHDG");
		World.Do("slider Slider 1");
		World.Run(3);
		Assert.Equal("Adaptive Hell-Dunkel-Grenze aktiviert", World.Text("Label Licht"));
		// Three seconds after the slider is moved to 1, the oncoming car should be at about z 20,
		// compared to one decimal place.
		Assert.Equal(20, World.Find<Transform>("Oncoming Car").position.z, 1);
		Assert.Equal("aHDG 9", Cookie());
	}

	[Fact]
	public void TheGlareFreeHighBeamShowsTheStepOfTheNearCar()
	{
		Demo("vHDG");
		World.Do("slider Slider 1");
		World.Run(3);
		Assert.Equal("Blendfreies Fernlicht aktiviert", World.Text("Label Licht"));
		Assert.Equal("vHDG Oncoming 3", Cookie());
	}

	[Fact]
	public void TheCurveLightTurnsWithTheBend()
	{
		Demo("curve light");
		Assert.Equal("0° Gerade", World.Text("Label Licht"));
		World.Do("slider Slider 0");
		World.Run(2);
		Assert.Equal("22° Rechtskurve", World.Text("Label Licht"));
		// The yaw read through GetRotationY is not the number of degrees the label shows. Slider 0
		// gives a right bend, 36 degrees of yaw and a 45 degree road bend; slider 1 mirrors the
		// yaw to -36.
		Assert.Equal(36, World.Find<SharedLightController>("Car").GetRotationY(), 0);
		Assert.Equal(45, World.Find<Bend>("Road").angle, 0);
		World.Do("slider Slider 1");
		World.Run(2);
		Assert.Equal("22° Linkskurve", World.Text("Label Licht"));
		Assert.Equal(-36, World.Find<SharedLightController>("Car").GetRotationY(), 0);
	}

	[Fact]
	public void TheTurnLightLightsTheSideOfTheTurn()
	{
		Demo("turn light");
		TurnLight turn = World.Find<TurnLight>("Car");
		World.Do("slider Slider 0.5");
		World.Run(3);
		Assert.Equal("Abbiegevorgang links", World.Text("Label Licht"));
		Assert.True(turn.TurnlightLeft.enabled);
		Assert.StartsWith("Turn Left", Cookie());
		World.Do("slider Slider 0.9");
		World.Run(4);
		Assert.Equal("Abbiegevorgang rechts", World.Text("Label Licht"));
		Assert.True(turn.TurnlightRight.enabled);
		Assert.StartsWith("Turn Right", Cookie());
	}

	[Fact]
	public void TheMatrixLedPicksItsCookieByDistance()
	{
		Demo("MatrixLED");
		World.Do("slider Slider 0.5");
		World.Run(0.5f);
		Assert.Equal("Matrix LED aktiviert", World.Text("Label Licht"));
		Assert.Equal("Matrix 2", Cookie());
		World.Do("slider Slider 1");
		// There is no Run after this slider move, so the cookie must change within the command
		// itself.
		Assert.Equal("Matrix 4", Cookie());
	}

	[Fact]
	public void TheLightSourcesPanelsFollowTheirSlidersAndTouchPoints()
	{
		Demo("Lichtquellen");
		World.Do("slider Slider Halogen Xenon 0.2");
		// clipRange is read straight after the slider command with no Run. Both panels must
		// therefore update synchronously.
		Vector4 halogen = World.Find<UIPanel>("Panel Halogen").clipRange;
		Assert.Equal(-240, halogen.x, 1);
		Assert.Equal(120, halogen.z, 1);
		Assert.Equal(280, World.Find<UIPanel>("Panel Xenon").clipRange.z, 1);
		World.Do("press Touchpoint Xenon");
		// Pressing one touch point leaves only its own info object active.
		Assert.NotNull(GameObject.Find("Info Xenon"));
		Assert.Null(GameObject.Find("Info Halogen"));
		Assert.Null(GameObject.Find("Info LED"));
	}

	[Fact]
	public void TheCameraButtonsMoveTheCameraToTheirViews()
	{
		Demo("AFS");
		DemoSceneLoader loader = World.Find<DemoSceneLoader>("DemoSceneLoader");
		Transform camera = GameObject.Find("Camerator").transform;
		World.Do("press Button Info");
		// Right after the press the camera is moving and the info view is not yet active. After
		// 1.5 seconds the info view is active and the camera rests at the info view's local
		// position.
		Assert.True(camera.GetComponent<Camerator>().IsAnimating);
		Assert.False(loader.IsInfoActive());
		World.Run(1.5f);
		Assert.True(loader.IsInfoActive());
		Assert.True(new Vector3(0, 20, 0) == camera.localPosition);
		World.Do("press Button Cam 1");
		World.Run(1.5f);
		Assert.False(loader.IsInfoActive());
		Assert.True(new Vector3(8, 2, 0) == camera.localPosition);
	}
}
