/*
 * Builds the demo scenes in code and registers each builder with Engine under its scene name.
 * DemoGui makes a DemoSceneLoader with callback buttons, a slider and one scene button per entry
 * in DemoNames. Each demo builder starts from DemoRoot, which gives the root its demo interface, a
 * camera rig with five views and a label. It then adds a car through DemoCar and wires that car's
 * components into both the interface and the demo's own behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Demo GUI" scene and the demo of each light system that it loads.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Each entry becomes one scene button in DemoGui and is also the SceneName that button loads.
	/// Every entry must therefore match a name registered below.
	/// </summary>
	static readonly string[] DemoNames = { "Demo - AFS", "Demo - aHDG", "Demo - vHDG", "Demo - curve light", "Demo - turn light", "Demo - MatrixLED", "Demo GUI Lichtquellen" };

	static void RegisterDemos()
	{
		Engine.RegisterScene("Demo GUI", DemoGui);
		Engine.RegisterScene("Demo GUI start", () => SceneRoot("Demo GUI start"));
		Engine.RegisterScene("Demo - AFS", DemoAfs);
		// aHDG and vHDG share one builder. The flag picks both the car's start mode and the
		// traffic's isVHDG.
		Engine.RegisterScene("Demo - aHDG", () => DemoHighBeam("Demo - aHDG", false));
		Engine.RegisterScene("Demo - vHDG", () => DemoHighBeam("Demo - vHDG", true));
		Engine.RegisterScene("Demo - curve light", DemoCurveLight);
		Engine.RegisterScene("Demo - turn light", DemoTurnLight);
		Engine.RegisterScene("Demo - MatrixLED", DemoMatrix);
		Engine.RegisterScene("Demo GUI Lichtquellen", DemoLightSources);
	}

	static GameObject DemoButton(string name, GameObject gui, GameObject receiver, string function)
	{
		// The handler's GameObject is returned rather than the handler, so callers can add more
		// components, as DemoGui does for the light button.
		DemoButtonHandler handler = Button<DemoButtonHandler>(name, gui);
		handler.EventReceiver = receiver;
		handler.FunctionName = function;
		return handler.gameObject;
	}

	static UISlider Slider(string name, GameObject parent, float length)
	{
		UISlider slider = Button<UISlider>(name, parent);
		// Each slider gets its own thumb child, named after the slider.
		slider.thumb = Obj("Thumb " + name, slider.gameObject).transform;
		slider.length = length;
		return slider;
	}

	static void DemoGui()
	{
		GameObject root = SceneRoot("Demo GUI");
		GameObject loaderObject = Obj("DemoSceneLoader", root);
		DemoSceneLoader loader = loaderObject.AddComponent<DemoSceneLoader>();
		// The signalizer and the buttons' event receiver are the same object that holds this
		// loader. The signalizer names the start scene.
		SceneLoaderSignalizer signalizer = loaderObject.AddComponent<SceneLoaderSignalizer>();
		signalizer.levelName = "Demo GUI start";
		signalizer.mySceneLoader = loader;

		GameObject gui = Obj("Demo GUI Panel", root);
		gui.layer = GuiLayer;
		loader.DemoGUI = gui;
		// The GUI camera is orthographic and sits 10 units behind the panel.
		Obj("Demo GUI Camera", gui, new Vector3(0, 0, -10)).AddComponent<Camera>().orthographic = true;
		Label("Label Licht", gui);
		Label("Label Speed", gui);
		// Two labels get a ShowScore each, reading from this loader; datenquelle selects LevelName
		// for one and LongLevelName for the other.
		ShowScore levelName = Label("Label Level Name", gui).gameObject.AddComponent<ShowScore>();
		levelName.datenquelle = ShowScore.data.LevelName;
		levelName.thisSceneLoader = loader;
		ShowScore longName = Label("Label Long Level Name", gui).gameObject.AddComponent<ShowScore>();
		longName.datenquelle = ShowScore.data.LongLevelName;
		longName.thisSceneLoader = loader;

		GameObject lightButton = DemoButton("Button Light", gui, loaderObject, "OnLightButtonClick");
		// The light button also gets a DemoButton that holds its sliced sprite and the two sprite
		// names given here.
		DemoButton status = lightButton.AddComponent<DemoButton>();
		status.sprite = lightButton.GetComponent<UISlicedSprite>();
		status.onSpriteName = "Licht an";
		status.offSpriteName = "Licht aus";
		DemoButton("Button Cam 0", gui, loaderObject, "OnCam0ButtonClick");
		DemoButton("Button Cam 1", gui, loaderObject, "OnCam1ButtonClick");
		DemoButton("Button Info", gui, loaderObject, "OnInfoButtonClick");

		// The slider reports to the loader object by function name. Its SliderManager knows both
		// the loader and the light button.
		UISlider slider = Slider("Slider", gui, 200);
		slider.eventReceiver = loaderObject;
		slider.functionName = "OnSliderChanged";
		SliderManager manager = slider.gameObject.AddComponent<SliderManager>();
		manager.mySceneLoader = loader;
		manager.LightButton = lightButton;

		foreach (string demo in DemoNames)
		{
			// Button names drop the "Demo - " or "Demo GUI " prefix: "Demo - AFS" gives "Button
			// AFS", and "Demo GUI Lichtquellen" gives "Button Lichtquellen".
			DemoSceneLoaderButtonHandler button = Button<DemoSceneLoaderButtonHandler>("Button " + demo.Replace("Demo - ", "").Replace("Demo GUI ", ""), gui);
			button.sceneLoader = loader;
			button.SceneName = demo;
		}
	}

	// A demo's root with its interface, its camera rig and its own GUI for loading it alone.
	static T DemoRoot<T>(string name, out GameObject root) where T : DemoInterface
	{
		root = SceneRoot(name);
		T demo = root.AddComponent<T>();
		GameObject rig = Obj("Camerator", root, new Vector3(0, 3, -10));
		rig.AddComponent<Camera>();
		Camerator camerator = rig.AddComponent<Camerator>();
		camerator.AnimationTime = 1f;
		CameratorTargetProvider provider = rig.AddComponent<CameratorTargetProvider>();
		// views[i] and looks[i] pair up into camera target i: where the camera stands and the
		// point it looks at. For example, target 2 stands 20 units up and looks at (0,0,5).
		Vector3[] views = { new Vector3(0, 3, -10), new Vector3(8, 2, 0), new Vector3(0, 20, 0), new Vector3(-8, 3, -2), new Vector3(8, 3, -2) };
		Vector3[] looks = { new Vector3(0, 1, 10), new Vector3(0, 1, 0), new Vector3(0, 0, 5), new Vector3(-10, 0, 20), new Vector3(10, 0, 20) };
		provider.Targets = new CameratorTarget[views.Length];
		for (int i = 0; i < views.Length; i++)
		{
			// Every target allows the same deltas around its default: 5 in distance, 0.5 polar and
			// 1 azimuth.
			provider.Targets[i] = new CameratorTarget()
			{
				DefaultPosition = Obj("View " + i, root, views[i]).transform,
				TargetPosition = Obj("Look " + i, root, looks[i]).transform,
				DistanceMaxDelta = 5, DistanceMinDelta = 5, PolarMaxDelta = 0.5f, PolarMinDelta = 0.5f, AzimuthAngleMaxDelta = 1, AzimuthAngleMinDelta = 1
			};
		}
		rig.AddComponent<CameratorExcluder>().Excluders = new CameratorExcluderPair[] { new CameratorExcluderPair() };
		rig.AddComponent<CameratorInputMouse>();
		demo.Camerator = camerator;
		demo.TempGUI = Obj("TempGUI", root);
		// The TempGUI label shows the scene name, so a demo loaded alone can still be told apart.
		Label("Label TempGUI", demo.TempGUI).text = name;
		return demo;
	}

	static GameObject DemoCar(GameObject parent, LightManager.LightSystem mode)
	{
		// The car stands at the root's origin with a 2×1.5×4 box and a rigidbody. Beam must run
		// before Lights, because Lights takes the beam's detector. LightManager exists for the
		// startMode lookup only because Lights adds it.
		GameObject car = Obj("Car", parent, Vector3.zero);
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		car.AddComponent<Rigidbody>();
		Lights(car, Beam(car));
		car.GetComponent<LightManager>().startMode = mode;
		return car;
	}

	static GameObject[] Wheels(GameObject car, string name, float z)
	{
		// Two wheel objects at x = -1 and 1, 0.4 below the car, at the given z. Callers pass 1.5
		// for the front pair and -1.5 for the rear.
		return new GameObject[] { Obj(name + " L", car, new Vector3(-1, -0.4f, z)), Obj(name + " R", car, new Vector3(1, -0.4f, z)) };
	}

	static GameObject OtherCar(string name, GameObject parent, Vector3 position, float heading)
	{
		GameObject other = Box(name, parent, position, new Vector3(2, 1.5f, 4));
		// Other cars go on the OtherTraffic layer. A heading of 180 turns a car to face the main
		// car, as the oncoming cars below use.
		other.layer = LayerMask.NameToLayer("OtherTraffic");
		other.transform.localRotation = Quaternion.Euler(0, heading, 0);
		return other;
	}

	static void DemoAfs()
	{
		GameObject root;
		DemoInterfaceAFS demo = DemoRoot<DemoInterfaceAFS>("Demo - AFS", out root);
		GameObject car = DemoCar(root, LightManager.LightSystem.AFS);
		DemoAFS afs = car.AddComponent<DemoAFS>();
		afs.CamTargetProvider = demo.Camerator.GetComponent<CameratorTargetProvider>();
		// AFS takes all four wheels in one array, front pair first.
		List<GameObject> wheels = new List<GameObject>(Wheels(car, "Wheel Front", 1.5f));
		wheels.AddRange(Wheels(car, "Wheel Rear", -1.5f));
		afs.Wheels = wheels.ToArray();
		afs.MainCarAFS = car.GetComponent<AFS>();
		demo.LightManager = car.GetComponent<LightManager>();
		demo.SliderChange = car;
		demo.DemoAFS = afs;

		// The road is a 12-wide box reaching from z = -100 to 500 (centre 200, length 600).
		// MoveTexture and MoveObjectArray both get the car, and the trees repeat every 60 units
		// over 600.
		GameObject road = Box("Road", root, new Vector3(0, -0.6f, 200), new Vector3(12, 0.2f, 600));
		road.AddComponent<MoveTexture>().CarMovementInfo = car;
		MoveObjectArray trees = Box("Tree", root, new Vector3(10, 2, 0), new Vector3(2, 6, 2)).AddComponent<MoveObjectArray>();
		trees.CarMovementInfo = car;
		trees.TotalDistance = 600;
		trees.DistanceBetween = 60;
		FakeFog fog = Obj("Fog", root).AddComponent<FakeFog>();
		// The fog plane is a template and is deactivated straight away. FakeFog gets the road as
		// Ground and the camera rig as Cam.
		fog.FogPlanePrefab = Box("Fog Plane", root, Vector3.zero, Vector3.one);
		fog.FogPlanePrefab.SetActiveRecursively(false);
		fog.Ground = road.transform;
		fog.Cam = demo.Camerator.transform;
		fog.Extends = new Vector3(60, 0, 300);
		fog.Center = new Vector3(0, 5, 150);
		fog.Depth = 10;
	}

	static void DemoHighBeam(string name, bool vhdg)
	{
		GameObject root;
		DemoInterfaceAHDG demo = DemoRoot<DemoInterfaceAHDG>(name, out root);
		GameObject car = DemoCar(root, vhdg ? LightManager.LightSystem.vHDG : LightManager.LightSystem.aHDG);
		DemoAHDG traffic = car.AddComponent<DemoAHDG>();
		traffic.Car = car;
		traffic.isVHDG = vhdg;
		// The car ahead starts 20 units in front. Each traffic car comes with a min and max z: 20
		// to 250 ahead and 20 to 300 oncoming.
		traffic.AheadCar = OtherCar("Ahead Car", root, new Vector3(0, 0, 20), 0).transform;
		traffic.AheadTrafficMinZ = 20;
		traffic.AheadTrafficMaxZ = 250;
		// The oncoming car is at x = -4, 300 units ahead, turned 180 degrees.
		GameObject oncoming = OtherCar("Oncoming Car", root, new Vector3(-4, 0, 300), 180);
		traffic.OncomingCar = oncoming.transform;
		traffic.OncomingTrafficMinZ = 20;
		traffic.OncomingTrafficMaxZ = 300;
		demo.demoAHDG = traffic;
		demo.LightManager = car.GetComponent<LightManager>();
		demo.SliderChange = car;

		// The flare sits 2 units in front of the oncoming car's centre, and HideFlare gets the rig
		// camera.
		GameObject flare = Obj("Headlight Flare", oncoming, new Vector3(0, 0, 2));
		flare.AddComponent<LensFlare>();
		flare.AddComponent<HideFlare>().cam = demo.Camerator;
	}

	static void DemoCurveLight()
	{
		GameObject root;
		DemoInterfaceCurveLight demo = DemoRoot<DemoInterfaceCurveLight>("Demo - curve light", out root);
		GameObject car = DemoCar(root, LightManager.LightSystem.CurveLight);
		DemoCurveBender bender = car.AddComponent<DemoCurveBender>();
		bender.CamTargetProvider = demo.Camerator.GetComponent<CameratorTargetProvider>();
		// This road is 200 long, from z = 0 to 200. It carries the Bend that the bender and the
		// trees share.
		GameObject road = Box("Road", root, new Vector3(0, -0.6f, 100), new Vector3(12, 0.2f, 200));
		bender.Curve = road.AddComponent<Bend>();
		bender.Road = road;
		bender.Grass = Box("Grass", root, new Vector3(0, -0.7f, 100), new Vector3(200, 0.1f, 200));
		bender.backdrop = Obj("Backdrop", root).transform;
		// FrontWheels and Wheels are separate pairs here, and Wheels holds only the rear pair.
		bender.FrontWheels = Wheels(car, "Wheel Front", 1.5f);
		bender.Wheels = Wheels(car, "Wheel Rear", -1.5f);
		bender.MaxAngle = 45;
		bender.SteeringFactor = 0.5f;
		bender.LightSteeringFactor = 0.8f;
		bender.curveLight = car.GetComponent<CurveLight>();
		demo.demoCurveBender = bender;
		demo.LightManager = car.GetComponent<LightManager>();
		demo.SliderChange = car;

		MoveObjectArrayCircle trees = Box("Tree", root, new Vector3(10, 2, 0), new Vector3(2, 6, 2)).AddComponent<MoveObjectArrayCircle>();
		trees.Bend = bender.Curve;
		trees.CarMovementInfo = car;
		trees.TotalDistance = 600;
		trees.DistanceBetween = 60;
	}

	static void DemoTurnLight()
	{
		GameObject root;
		DemoInterfaceTurnLight demo = DemoRoot<DemoInterfaceTurnLight>("Demo - turn light", out root);
		GameObject car = DemoCar(root, LightManager.LightSystem.TurnLight);
		MeshRenderer body = car.AddComponent<MeshRenderer>();
		// The body has three materials. Indices 1 and 2 go to LightSignals as the left and right
		// indicators.
		body.materials = new Material[] { new Material(), new Material(), new Material() };
		LightSignals signals = car.AddComponent<LightSignals>();
		signals.lightRenderer = body;
		signals.indicatorLLightIndex = 1;
		signals.indicatorRLightIndex = 2;
		signals.indicatorColor = new Color(1, 0.6f, 0);

		iTweenPath path = Obj("Path", root).AddComponent<iTweenPath>();
		path.pathName = "Turn";
		// Seven nodes run straight to z = 120 and then bend left through (-30,160) towards
		// (-160,220). The two triggers sit on the bends, near (-10,140) and (-100,174).
		path.nodes = new List<Vector3>() { new Vector3(0, 0, 0), new Vector3(0, 0, 60), new Vector3(0, 0, 120), new Vector3(-30, 0, 160), new Vector3(-80, 0, 170), new Vector3(-130, 0, 180), new Vector3(-160, 0, 220) };
		Trigger("TriggerTurnLeft", root, new Vector3(-10, 0, 140), 0, new Vector3(40, 6, 40));
		Trigger("TriggerTurnRight", root, new Vector3(-100, 0, 174), 0, new Vector3(40, 6, 30));

		DemoTween tween = car.AddComponent<DemoTween>();
		tween.TweenPath = path;
		tween.CarLengthOrSo = 4;
		// Front and rear wheels are separate pairs. Cam and the target provider come from this
		// demo's rig.
		tween.FrontWheels = Wheels(car, "Wheel Front", 1.5f);
		tween.RearWheels = Wheels(car, "Wheel Rear", -1.5f);
		tween.CamDistance = 0.05f;
		tween.CamTarget = Obj("Cam Target", root);
		tween.Cam = demo.Camerator;
		tween.CamTargetProvider = demo.Camerator.GetComponent<CameratorTargetProvider>();
		tween.CarSignalsInfo = car;
		tween.turnLight = car.GetComponent<TurnLight>();
		demo.demoTween = tween;
		demo.LightManager = car.GetComponent<LightManager>();
		demo.SliderChange = car;

		// A second object gets the same car as CarSignalsInfo, plus the same provider and rig.
		DemoTurnCamera turnCamera = Obj("Turn Camera", root).AddComponent<DemoTurnCamera>();
		turnCamera.CarSignalsInfo = car;
		turnCamera.CamTargetProvider = tween.CamTargetProvider;
		turnCamera.Cam = demo.Camerator;
	}

	static void DemoMatrix()
	{
		GameObject root;
		DemoInterfaceMatixLED demo = DemoRoot<DemoInterfaceMatixLED>("Demo - MatrixLED", out root);
		// The matrix demo starts its car in vHDG mode. Its five blank cookie textures are shared
		// by MatrixLED and DemoMatrixLED.
		GameObject car = DemoCar(root, LightManager.LightSystem.vHDG);
		MatrixLED matrix = car.AddComponent<MatrixLED>();
		Texture2D[] cookies = new Texture2D[5];
		for (int i = 0; i < cookies.Length; i++) cookies[i] = Blank("Matrix " + i);
		matrix.ProfileSequence = cookies;
		DemoMatrixLED traffic = car.AddComponent<DemoMatrixLED>();
		traffic.Car = car;
		traffic.sharedLightController = car.GetComponent<SharedLightController>();
		traffic.ProfileSequence = cookies;
		traffic.AheadCar = OtherCar("Ahead Car", root, new Vector3(0, 0, 20), 0).transform;
		traffic.AheadTrafficMinZ = 20;
		traffic.AheadTrafficMaxZ = 200;
		traffic.OncommingCar = OtherCar("Oncoming Car", root, new Vector3(-4, 0, 200), 180).transform;
		traffic.OncommingTrafficMinZ = 20;
		traffic.OncommingTrafficMaxZ = 200;
		demo.demoMatrixLED = traffic;
		demo.LightManager = car.GetComponent<LightManager>();
		demo.SliderChange = car;
	}

	static void DemoLightSources()
	{
		GameObject root;
		DemoInterfaceLightsources demo = DemoRoot<DemoInterfaceLightsources>("Demo GUI Lichtquellen", out root);
		// There is no car in this scene, so the root itself is the slider target.
		demo.SliderChange = root;
		GameObject panel = Obj("Panel Lichtquellen", root);
		panel.layer = GuiLayer;
		root.AddComponent<LichtquellernLoader>();

		LichtVergleich compare = Obj("Vergleich", panel).AddComponent<LichtVergleich>();
		compare.panelHalogen = Obj("Panel Halogen", panel).AddComponent<UIPanel>();
		compare.panelXenon = Obj("Panel Xenon", panel).AddComponent<UIPanel>();
		compare.panelLED = Obj("Panel LED", panel).AddComponent<UIPanel>();
		// Both sliders are 600 long. Their thumbs start at -100 and 100, inside the limits at -300
		// and 300.
		UISlider first = Slider("Slider Halogen Xenon", panel, 600);
		first.thumb.localPosition = new Vector3(-100, 0, 0);
		UISlider second = Slider("Slider Xenon LED", panel, 600);
		second.thumb.localPosition = new Vector3(100, 0, 0);
		compare.sliderHalogenXenon = first.thumb.gameObject;
		compare.sliderXenonLED = second.thumb.gameObject;
		compare.BegrenzungLinks = Obj("Begrenzung Links", panel, new Vector3(-300, 0, 0));
		compare.BegrenzungRechts = Obj("Begrenzung Rechts", panel, new Vector3(300, 0, 0));
		compare.panelsSizeY = 400;

		GameObject points = Obj("Touchpoints", panel);
		foreach (string light in new[] { "Halogen", "Xenon", "LED" })
		{
			// Each touchpoint has an info child carrying a label with the light's name. All three
			// share points as their TouchpointParent.
			SetTouchpoints point = Button<SetTouchpoints>("Touchpoint " + light, points);
			point.TouchpointParent = points.transform;
			point.SetactiveSetActiveTarget = Obj("Info " + light, point.gameObject).transform;
			Label("Label Info " + light, point.SetactiveSetActiveTarget.gameObject).text = light;
		}
	}
}
