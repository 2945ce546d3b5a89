/*
 * Builds the race scene in code: a GameManager with its labels and sounds, the player's car with
 * every light system, a RoadBuilder stocked with segment templates, the on-screen controls and a
 * following camera. Road creates the static Prefabs object first, and Segment and OncomingCar hang
 * their templates under it, so they only work inside Road. Once everything is built, Prefabs is
 * deactivated with all templates under it. Textures and clips are new, empty objects that carry
 * only a name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Game" scene: the race. Segments are 40 units long, the road 12 wide with a lane at x = 3
/// each way, and its sides are blocked from x = 7 on.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Each segment is built as four steps of 10 units.
	/// </summary>
	const float SegmentLength = 40f;
	/// <summary>
	/// Index t into this array also picks the speed and bend from the tables in Road, so the orders
	/// must match.
	/// </summary>
	static readonly RoadBuilder.RoadType[] RoadTypes = { RoadBuilder.RoadType.City, RoadBuilder.RoadType.Country, RoadBuilder.RoadType.Motorway, RoadBuilder.RoadType.CountryHills };

	static Texture2D Blank(string name)
	{
		// Each texture is a new 4×4 with only its name set. Blanks numbers them from 0, for
		// example "aHDG 0" to "aHDG 9".
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	static Texture[] Blanks(string name, int count)
	{
		Texture[] list = new Texture[count];
		for (int i = 0; i < count; i++) list[i] = Blank(name + " " + i);
		return list;
	}

	static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	static void GameScene()
	{
		GameObject root = SceneRoot("Game");
		GameObject gui = Obj("Game GUI", root);
		gui.layer = GuiLayer;

		GameObject managerObject = Obj("GameManager", root);
		managerObject.AddComponent<AudioSource>();
		GameManager manager = managerObject.AddComponent<GameManager>();
		manager.sceneRoot = root.GetComponent<SceneRoot>();
		manager.timeMinutesLabel = Label("Label Minutes", gui);
		manager.timeSecondsLabel = Label("Label Seconds", gui);
		manager.timeMilisecondsLabel = Label("Label Milliseconds", gui);
		manager.timePenaltyLabel = Label("Label Penalty", gui);
		manager.pointsLabel = Label("Label Points", gui);
		manager.starsLabel = Label("Label Stars", gui);
		manager.lightSystemLabel = Label("Label Light System", gui);
		manager.lightFunctionLabel = Label("Label Road Type", gui);
		manager.messageLabel = Label("Label Message", gui);
		manager.autopilot = Obj("Autopilot Sign", gui).AddComponent<UITexture>();
		manager.autopilot.enabled = false;
		GameObject stats = Obj("Stats Panel", gui);
		manager.statsTransform = stats.transform;
		manager.statsRoutePoints = Label("Stats Route Points", stats);
		manager.statsRouteStars = Label("Stats Route Stars", stats);
		manager.statsTimePoints = Label("Stats Time Points", stats);
		manager.statsTimeStars = Label("Stats Time Stars", stats);
		manager.statsSystemPoints = Label("Stats System Points", stats);
		manager.statsSystemStars = Label("Stats System Stars", stats);
		manager.statsPreviousPoints = Label("Stats Previous Points", stats);
		manager.statsPreviousStars = Label("Stats Previous Stars", stats);
		manager.statsTotalPoints = Label("Stats Total Points", stats);
		manager.statsTotalStars = Label("Stats Total Stars", stats);
		manager.debugStyle = new GUIStyle();
		manager.starSound = Clip("Star");
		manager.readySound = Clip("Ready");
		manager.goSound = Clip("Go");
		manager.finishSound = Clip("Finish");
		manager.crashSound = Clip("Crash");

		// The car must exist before Road and GameControls, which both take it.
		GameObject car = MainCar(root, manager);
		manager.MainCar = car;
		manager.roadBuilder = Road(root, car);
		GameControls(gui, manager, car);

		GameObject cameraAxis = Obj("CameraAxis", root);
		// The MainCamera tag lets Camera.main find this camera, which follows the car.
		cameraAxis.tag = "MainCamera";
		cameraAxis.AddComponent<Camera>();
		cameraAxis.AddComponent<CarSmoothFollow>().target = car.transform;
	}

	static GameObject MainCar(GameObject root, GameManager manager)
	{
		// The car starts in the right lane at x = 3, half a unit up.
		GameObject car = Obj("MainCar", root, new Vector3(3, 0.5f, 0));
		car.tag = "PlayerProximity";
		car.layer = LayerMask.NameToLayer("Player");
		// The 2-radius sphere tagged PlayerProximity is the car's outer reach. The Core child on
		// layer 0, tagged PlayerCore, has the body size 2×1.5×4.
		car.AddComponent<SphereCollider>().radius = 2f;
		car.AddComponent<Rigidbody>();
		car.AddComponent<MeshFilter>();
		MeshRenderer body = car.AddComponent<MeshRenderer>();
		// Three materials: 0 is the brake light and 1 and 2 are the indicators, as LightSignals is
		// told below.
		body.materials = new Material[] { new Material(), new Material(), new Material() };
		AudioSource engine = car.AddComponent<AudioSource>();

		GameObject core = Box("Core", car, Vector3.zero, new Vector3(2, 1.5f, 4));
		core.layer = 0;
		core.tag = "PlayerCore";
		// Beam must run before Lights, because the shared light controller takes the beam's
		// detector.
		LightColliderDetector detector = Beam(car);

		Vehicle vehicle = car.AddComponent<Vehicle>();
		Autopilot autopilot = car.AddComponent<Autopilot>();
		// The autopilot starts off. Its lights array, set below, holds only the light rig.
		autopilot.activated = false;
		autopilot.thisroot = root.GetComponent<SceneRoot>();
		Player player = car.AddComponent<Player>();
		player.gameManager = manager;
		player.engineSound = engine;
		player.horizon = Obj("Horizon", root).transform;

		GameObject lights = Lights(car, detector);
		autopilot.lights = new GameObject[] { lights };

		PlayerTriggerDetector triggers = car.AddComponent<PlayerTriggerDetector>();
		triggers.gameManager = manager;
		triggers.vehicle = vehicle;
		LightSignals signals = car.AddComponent<LightSignals>();
		signals.lightRenderer = body;
		signals.brakeLightIndex = 0;
		signals.indicatorLLightIndex = 1;
		signals.indicatorRLightIndex = 2;
		signals.brakeColor = Color.red;
		signals.indicatorColor = new Color(1, 0.6f, 0);
		signals.inactiveColor = Color.gray;
		car.AddComponent<DebugPerformance>().objects = new GameObject[0];
		return car;
	}

	// The trigger in front of a car that its light reaches.
	static LightColliderDetector Beam(GameObject car)
	{
		// The beam box is 300 long and centred 150 ahead, so it covers from the car to 300 in
		// front, 30 wide and 6 high.
		GameObject beam = Obj("Lightbeam", car, new Vector3(0, 0, 150));
		beam.layer = 0;
		beam.tag = "Lightbeam";
		BoxCollider beamCollider = beam.AddComponent<BoxCollider>();
		beamCollider.isTrigger = true;
		beamCollider.size = new Vector3(30, 6, 300);
		return beam.AddComponent<LightColliderDetector>();
	}

	// The light rig and every light system of a car; the LightManager switches them.
	static GameObject Lights(GameObject car, LightColliderDetector detector)
	{
		GameObject lights = Obj("Lights", car, new Vector3(0, 0.5f, 2));
		// SharedLightController gets the two lights under the rig, the rig itself and the beam
		// detector.
		SharedLightController shared = car.AddComponent<SharedLightController>();
		shared.TopLight = Obj("TopLight", lights).AddComponent<Light>();
		shared.SpotLight = Obj("SpotLight", lights).AddComponent<Light>();
		shared.Lights = lights.transform;
		shared.LightColliderDetector = detector;

		LightSettings settings = car.AddComponent<LightSettings>();
		List<LightSettings.ModeSetting> modes = new List<LightSettings.ModeSetting>();
		// Modes 0 to 5 are cast from the index, one setting each, with the tilt taken from this
		// table. For example, mode 2 gets RotationX 5. The table's length sets how many modes get
		// a setting.
		float[] tilt = { 4, 0, 5, 3, 2, 0 };
		for (int i = 0; i < tilt.Length; i++)
		{
			LightSettings.LightMode mode = (LightSettings.LightMode)i;
			modes.Add(new LightSettings.ModeSetting() { Mode = mode, Cookie = Blank("Cookie " + mode), RotationX = tilt[i] });
		}
		settings.Settings = modes.ToArray();

		car.AddComponent<Halogen>();
		TurnLight turn = car.AddComponent<TurnLight>();
		turn.TurnlightLeft = Obj("TurnlightLeft", lights, new Vector3(-1, 0, 0)).AddComponent<Light>();
		turn.TurnlightRight = Obj("TurnlightRight", lights, new Vector3(1, 0, 0)).AddComponent<Light>();
		List<TurnLight.TurnLightProfile> profiles = new List<TurnLight.TurnLightProfile>();
		// Turn-light profiles exist only for Country, Town and Motorway, with five left and five
		// right textures each.
		foreach (LightSettings.LightMode mode in new[] { LightSettings.LightMode.Country, LightSettings.LightMode.Town, LightSettings.LightMode.Motorway })
			profiles.Add(new TurnLight.TurnLightProfile() { Mode = mode, LeftProfiles = Blanks("Turn Left " + mode, 5), RightProfiles = Blanks("Turn Right " + mode, 5) });
		turn.Profiles = profiles.ToArray();
		car.AddComponent<CurveLight>();
		car.AddComponent<AFS>();
		AHDG ahdg = car.AddComponent<AHDG>();
		ahdg.ProfileSequence = Blanks("aHDG", 10);
		ahdg.AheadData = new AHDGSequenceData() { FarDistance = 200, NearDistance = 20 };
		ahdg.OncomingData = new AHDGSequenceData() { FarDistance = 300, NearDistance = 30 };
		VHDG vhdg = car.AddComponent<VHDG>();
		// Each vHDG sequence pairs four profiles with four distances falling from FarDistance to
		// NearDistance: 200, 120, 60, 20 ahead and 300, 180, 90, 30 oncoming.
		vhdg.AheadData = new VHDGSequenceData() { FarDistance = 200, NearDistance = 20, ProfileSequence = Blanks("vHDG Ahead", 4), DistanceSequence = new float[] { 200, 120, 60, 20 } };
		vhdg.OncomingData = new VHDGSequenceData() { FarDistance = 300, NearDistance = 30, ProfileSequence = Blanks("vHDG Oncoming", 4), DistanceSequence = new float[] { 300, 180, 90, 30 } };
		// LightManager is added after every light system. DemoCar depends on that when it looks it
		// up.
		car.AddComponent<LightManager>();
		return lights;
	}

	/// <summary>
	/// Parent of every template. Road sets it, and Segment and OncomingCar read it.
	/// </summary>
	static GameObject Prefabs;

	static RoadBuilder Road(GameObject root, GameObject car)
	{
		Prefabs = Obj("Prefabs", root);
		GameObject builderObject = Obj("RoadBuilder", root);
		SphereCollider reach = builderObject.AddComponent<SphereCollider>();
		reach.radius = 150;
		reach.enabled = false;
		RoadBuilder builder = builderObject.AddComponent<RoadBuilder>();
		builder.MainCar = car;

		// Every segment shares the same decor, obstruction and oncoming-car templates.
		GameObject[] decors = { Box("Tree", Prefabs, Vector3.zero, new Vector3(2, 6, 2)), Box("House", Prefabs, Vector3.zero, new Vector3(8, 6, 8)) };
		GameObject obstruction = Box("Obstruction", Prefabs, Vector3.zero, new Vector3(3, 1, 1));
		obstruction.tag = "ObstacleCollider";
		obstruction.GetComponent<BoxCollider>().isTrigger = true;
		GameObject oncoming = OncomingCar();

		// These are per road type, in RoadTypes order: target speed, and bend in degrees. For
		// example, Motorway at index 2 gets 110 and 8.
		float[] velocity = { 50, 70, 110, 60 };
		float[] bend = { 20, 15, 8, 25 };
		List<RoadBuilder.RouteInfo> infos = new List<RoadBuilder.RouteInfo>();
		List<RoadBuilder.RouteInfo> finishes = new List<RoadBuilder.RouteInfo>();
		List<RoadBuilder.RouteTransitionInfo> transitions = new List<RoadBuilder.RouteTransitionInfo>();
		for (int t = 0; t < RoadTypes.Length; t++)
		{
			RoadBuilder.RoadType type = RoadTypes[t];
			RoadBuilder.RouteInfo info = new RoadBuilder.RouteInfo() { Type = type };
			// Straight pieces get Frequency 3 and each bend 1. Left uses the negated bend, so City
			// gets -20 and +20. Only Country's straight gets a bonus spot.
			info.Infos = new RoadBuilder.RoadInfo[] {
				new RoadBuilder.RoadInfo() { Controller = Segment(type + " Straight", type, velocity[t], 0, decors, obstruction, oncoming, type == RoadBuilder.RoadType.Country), Frequency = 3 },
				new RoadBuilder.RoadInfo() { Controller = Segment(type + " Left", type, velocity[t], -bend[t], decors, obstruction, oncoming, false), Frequency = 1 },
				new RoadBuilder.RoadInfo() { Controller = Segment(type + " Right", type, velocity[t], bend[t], decors, obstruction, oncoming, false), Frequency = 1 }
			};
			infos.Add(info);

			RoadController finish = Segment(type + " Finish", type, velocity[t], 0, decors, obstruction, oncoming, false);
			// The finish line stands mid-segment at z = 20 as a 14×4×2 trigger tagged Finish,
			// spanning the full 14-wide surface.
			GameObject line = Obj("Finish", finish.gameObject, new Vector3(0, 1, SegmentLength / 2));
			line.layer = 0;
			line.tag = "Finish";
			BoxCollider lineCollider = line.AddComponent<BoxCollider>();
			lineCollider.isTrigger = true;
			lineCollider.size = new Vector3(14, 4, 2);
			finishes.Add(new RoadBuilder.RouteInfo() { Type = type, Infos = new RoadBuilder.RoadInfo[] { new RoadBuilder.RoadInfo() { Controller = finish, Frequency = 1 } } });

			// One transition segment per target type is shared by the entries from the other three
			// types, giving 4 × 3 = 12 transition entries.
			RoadController transition = Segment("Transition " + type, type, velocity[t], 0, decors, obstruction, oncoming, false);
			foreach (RoadBuilder.RoadType from in RoadTypes)
			{
				if (from == type) continue;
				transitions.Add(new RoadBuilder.RouteTransitionInfo() { FromType = from, ToType = type, Infos = new RoadBuilder.RoadInfo[] { new RoadBuilder.RoadInfo() { Controller = transition, Frequency = 1 } } });
			}
		}
		builder.Infos = infos.ToArray();
		builder.FinishInfos = finishes.ToArray();
		builder.TransitionInfos = transitions.ToArray();
		// Prefabs is deactivated only after everything is built, so the templates themselves stay
		// inactive.
		Prefabs.SetActiveRecursively(false);
		return builder;
	}

	static GameObject OncomingCar()
	{
		GameObject car = Box("Oncoming Car", Prefabs, Vector3.zero, Vector3.one);
		car.layer = LayerMask.NameToLayer("OtherTraffic");
		car.GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		car.AddComponent<Vehicle>();
		Autopilot pilot = car.AddComponent<Autopilot>();
		// The oncoming template runs an oncoming autopilot with no lights. Its Crash child is a
		// trigger of the car's size, tagged ObstacleCollider.
		pilot.oncoming = true;
		pilot.lights = new GameObject[0];
		GameObject crash = Obj("Crash", car);
		crash.layer = 0;
		crash.tag = "ObstacleCollider";
		BoxCollider crashCollider = crash.AddComponent<BoxCollider>();
		crashCollider.isTrigger = true;
		crashCollider.size = new Vector3(2, 1.5f, 4);
		return car;
	}

	static Vector3 Heading(float degrees)
	{
		// Turns forward about y, with right positive: Heading(90) is +x.
		return Quaternion.Euler(0, degrees, 0) * Vector3.forward;
	}

	// A road piece turning by bend degrees (right is positive), its surface in four boxes.
	static RoadController Segment(string name, RoadBuilder.RoadType type, float velocity, float bend, GameObject[] decors, GameObject obstruction, GameObject oncoming, bool bonus)
	{
		GameObject segment = Obj(name, Prefabs);
		segment.layer = LayerMask.NameToLayer("TopLightPotentiallyLit");
		segment.AddComponent<MeshFilter>();
		segment.AddComponent<MeshRenderer>();
		RoadController controller = segment.AddComponent<RoadController>();
		controller.roadType = type;
		controller.targetVelocity = velocity;
		controller.roadPoints = 10;

		// With bend 20, each step is 10 long and turns 5 degrees. Each step runs along its middle
		// heading (2.5, 7.5, 12.5, then 17.5) and the segment ends at heading 20.
		const int steps = 4;
		float step = SegmentLength / steps;
		Vector3 p = Vector3.zero;
		float heading = 0;
		List<WaypointContainer> right = new List<WaypointContainer>();
		List<WaypointContainer> left = new List<WaypointContainer>();
		for (int i = 0; i <= steps; i++)
		{
			Vector3 side = Quaternion.Euler(0, heading, 0) * Vector3.right;
			// The five waypoint pairs, both ends included, stand 3 units to each side of the
			// centre line and half a unit up.
			GameObject r = Obj("WaypointR " + i, segment, p + side * 3 + Vector3.up * 0.5f);
			r.transform.localRotation = Quaternion.Euler(0, heading, 0);
			right.Add(r.AddComponent<WaypointContainer>());
			GameObject l = Obj("WaypointL " + i, segment, p - side * 3 + Vector3.up * 0.5f);
			l.transform.localRotation = Quaternion.Euler(0, heading + 180, 0);
			// Left waypoints face backwards and are inserted at the front. waypointsL therefore
			// runs from the far end back to the start.
			left.Insert(0, l.AddComponent<WaypointContainer>());
			// The fifth point only places waypoints, since there are four steps.
			if (i == steps) break;

			float mid = heading + bend / steps / 2;
			// One box a step, all on the segment so that a hit finds its RoadController; the steps
			// of a bend are close to straight.
			BoxCollider surface = segment.AddComponent<BoxCollider>();
			surface.isTrigger = true;
			// Each box is centred halfway along its step, 0.1 down, 14 wide and one unit longer
			// than its step. Neighbouring boxes therefore overlap at each turn.
			surface.center = p + Heading(mid) * step / 2 + Vector3.down * 0.1f;
			surface.size = new Vector3(14, 0.2f, step + 1);
			p += Heading(mid) * step;
			heading += bend / steps;
		}
		controller.waypointsR = right.ToArray();
		controller.waypointsL = left.ToArray();
		GameObject next = Obj("Next", segment, p);
		// Next holds the end point and the full bend as its rotation.
		next.transform.localRotation = Quaternion.Euler(0, bend, 0);
		controller.waypointNext = next.transform;

		// midSide is 20 units out along half the bend, close to the middle of the segment. For
		// bend 20 that is 20 units at heading 10. The side triggers are offset across that
		// heading.
		Vector3 midSide = Heading(bend / 2) * (SegmentLength / 2);
		// LaneRight marks the lane at x = 3. The BlockColliders at ±9 are 4 wide, so each spans 7
		// to 11, and they run the full 40.
		Trigger("LaneRight", segment, midSide + Quaternion.Euler(0, bend / 2, 0) * new Vector3(3, 1, 0), bend / 2, new Vector3(4, 2, 4));
		Trigger("BlockCollider", segment, midSide + Quaternion.Euler(0, bend / 2, 0) * new Vector3(9, 1, 0), bend / 2, new Vector3(4, 3, SegmentLength));
		Trigger("BlockCollider", segment, midSide + Quaternion.Euler(0, bend / 2, 0) * new Vector3(-9, 1, 0), bend / 2, new Vector3(4, 3, SegmentLength));
		// Only bends get a turn trigger. A negative bend is tagged left.
		if (bend != 0) Trigger(bend < 0 ? "TriggerTurnLeft" : "TriggerTurnRight", segment, midSide + Vector3.up, bend / 2, new Vector3(12, 3, SegmentLength / 2));

		RoadDecorator decorator = segment.AddComponent<RoadDecorator>();
		decorator.Decors = decors;
		// Decor anchors sit 16 left and 18 right of the midpoint, 3 up, and are not turned with
		// the bend.
		decorator.DecorAnchors = new Transform[] { Obj("Decor Left", segment, midSide + new Vector3(-16, 3, 0)).transform, Obj("Decor Right", segment, midSide + new Vector3(18, 3, 0)).transform };

		RoadObstacle obstacles = segment.AddComponent<RoadObstacle>();
		// The obstruction anchor is right waypoint 3, three quarters along. The oncoming anchor
		// copies left[0], the far end's left waypoint, including its backward rotation.
		Transform blockAnchor = Obj("Anchor Obstruction", segment, right[3].transform.localPosition).transform;
		Transform carAnchor = Obj("Anchor Oncoming", segment, left[0].transform.localPosition).transform;
		carAnchor.localRotation = left[0].transform.localRotation;
		obstacles.obstacles = new RoadObstacle.RoadObstacleContainer[] {
			new RoadObstacle.RoadObstacleContainer() { obstacle = obstruction, anchor = blockAnchor, type = RoadObstacle.ObstacleType.Obstruction },
			new RoadObstacle.RoadObstacleContainer() { obstacle = oncoming, anchor = carAnchor, type = RoadObstacle.ObstacleType.Vehicle }
		};

		if (bonus) BonusSpot(segment);
		return controller;
	}

	static GameObject Trigger(string tag, GameObject parent, Vector3 position, float heading, Vector3 size)
	{
		// The object is named after its tag. Unity only accepts tags defined in the project.
		GameObject go = Obj(tag, parent, position);
		go.layer = 0;
		go.tag = tag;
		go.transform.localRotation = Quaternion.Euler(0, heading, 0);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return go;
	}

	// A spot beside the road to pass close by, but not too close, and without dazzling it.
	static void BonusSpot(GameObject segment)
	{
		// The spot is 11 units right at mid-segment. Its 6.5 sphere reaches in to x = 4.5, past
		// the blocked side at 7 and towards the lane at 3.
		GameObject spot = Obj("Bonus", segment, new Vector3(11, 1, SegmentLength / 2));
		spot.layer = 0;
		SphereCollider sphere = spot.AddComponent<SphereCollider>();
		sphere.isTrigger = true;
		sphere.radius = 6.5f;
		Bonus bonus = spot.AddComponent<Bonus>();
		bonus.points = 100;
		bonus.stars = 1;
		bonus.reason = "Abstand gehalten";
		GameObject flare = Obj("Flare", spot);
		flare.AddComponent<LensFlare>();
		ScaledLensFlare scaled = flare.AddComponent<ScaledLensFlare>();
		scaled.MaxDist = 100;
		scaled.MaxBrightness = 1;
		scaled.MinBrightness = 0.2f;
		FlashLights flash = spot.AddComponent<FlashLights>();
		// FlashLights gets the spot's one scaled flare as its list.
		flash.lensFlares = new ScaledLensFlare[] { scaled };
		flash.reasonFail = "Geblendet!";
	}

	static void GameControls(GameObject gui, GameManager manager, GameObject car)
	{
		Player player = car.GetComponent<Player>();
		// The steer and brake buttons share one Player and differ only in their control value.
		// ToggleControlButtons gets UIButtons added to the two steering buttons.
		UIControls left = Button<UIControls>("Button Left", gui);
		left.player = player;
		left.control = UIControls.Controls.SteerLeft;
		UIControls right = Button<UIControls>("Button Right", gui);
		right.player = player;
		right.control = UIControls.Controls.SteerRight;
		UIControls brake = Button<UIControls>("Button Brake", gui);
		brake.player = player;
		brake.control = UIControls.Controls.Brake;
		ToggleControlButtons toggle = Obj("Controls", gui).AddComponent<ToggleControlButtons>();
		toggle.leftControl = left.gameObject.AddComponent<UIButton>();
		toggle.rightControl = right.gameObject.AddComponent<UIButton>();

		GameObject lightButton = Button("Button Light", gui);
		// The light button carries a UIButton for the manager, a UIControls that switches lights,
		// and a ToggleFernlicht with four icon children and the car's autopilot.
		manager.lightSwitchButton = lightButton.AddComponent<UIButton>();
		UIControls lightControl = lightButton.AddComponent<UIControls>();
		lightControl.player = player;
		lightControl.control = UIControls.Controls.SwitchLights;
		ToggleFernlicht fernlicht = lightButton.AddComponent<ToggleFernlicht>();
		fernlicht.myAutopilot = car.GetComponent<Autopilot>();
		fernlicht.fernLicht = Obj("Icon Fernlicht", lightButton);
		fernlicht.AbblendLicht = Obj("Icon Abblendlicht", lightButton);
		fernlicht.AutomaticLicht = Obj("Icon Automatic", lightButton);
		fernlicht.AutomaticLetterA = Obj("Icon A", lightButton);

		PauseGame pause = Button<PauseGame>("Button Pause", gui);
		pause.gameManager = manager;
		// Resume and More both get the pause script. More's dialog starts deactivated.
		StartGame resume = Button<StartGame>("Button Resume", gui);
		resume.gameManager = manager;
		resume.pauseScript = pause;
		ShowMore more = Button<ShowMore>("Button More", gui);
		more.gameManager = manager;
		more.pauseScript = pause;
		more.uiObject = Obj("More Dialog", gui);
		more.uiObject.SetActiveRecursively(false);
		Label("Label System", gui).gameObject.AddComponent<ShowScore>().datenquelle = ShowScore.data.LightSystem;
	}
}
