/*
 * Races the Game scene under the World harness and checks the rules of a run: the countdown, stage
 * and bonus awards, penalties for leaving the road or for high beam in town, the rescue by
 * autopilot, pause, and what is saved at the finish. Most tests start through Race, which returns
 * the scene's GameManager, and DriveWell keeps the car in its lane when the route must be driven
 * to the end.
 */
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Only the first lights.Length sections get a system; the GameManager is looked up after the
	/// scene load, so it is the race's own.
	/// </summary>
	static GameManager Race(params LightManager.LightSystem[] lights)
	{
		World.Start();
		for (int i = 0; i < lights.Length; i++) GameState.instance.route[i].lightMode = lights[i];
		World.Do("scene Game");
		return Object.FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	// A driver who keeps the lane: the autopilot steers.
	static void DriveWell()
	{
		GameObject.Find("MainCar").GetComponent<Autopilot>().activated = true;
	}

	[Fact]
	public void ALevelIsRacedFromTheCountdownToTheSavedResult()
	{
		World.Start();
		// Level and unlocked level are both set to 6 before LoadLevel builds that level's route,
		// which the next lines then change.
		GameState.instance.level = GameState.instance.unlockedLevel = 6;
		GameState.instance.LoadLevel();
		// The middle section a country road, where the bonus spots stand.
		GameState.instance.route[1].roadType = RoadBuilder.RoadType.Country;
		GameState.instance.route[0].lightMode = LightManager.LightSystem.AFS;
		GameState.instance.route[2].lightMode = LightManager.LightSystem.CurveLight;
		World.Do("scene Game");
		GameManager manager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		DriveWell();
		// Each countdown word must appear within 2 seconds of the one before it, in this order.
		Assert.True(World.RunUntil(() => World.Text("Label Message") == "Achtung...", 2));
		Assert.True(World.RunUntil(() => World.Text("Label Message") == "Fertig...", 2));
		Assert.True(World.RunUntil(() => World.Text("Label Message") == "Los!!!", 2));
		World.Run(5);
		Assert.Equal("Adaptives Frontlichtsystem", World.Text("Label Light System"));
		Assert.Equal("Autobahn", World.Text("Label Road Type"));

		// Each stage's award, the last one's when the car comes to the finish included, and the
		// points of each bonus spot passed.
		Autopilot pilot = GameObject.Find("MainCar").GetComponent<Autopilot>();
		UILabel message = World.Find<UILabel>("Label Message");
		System.Collections.Generic.List<int> awarded = new System.Collections.Generic.List<int>();
		// playerPoints is private, so it is read by reflection to measure each bonus.
		System.Reflection.FieldInfo points = typeof(GameManager).GetField("playerPoints", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		int before = 0, spots = 0;
		Assert.True(World.RunUntil(() =>
		{
			// Clearing the label after each match lets the same text be seen again when the next
			// award arrives.
			if (message.text.StartsWith("Strecke ")) { awarded.Add(pilot.currentStage); message.text = string.Empty; }
			if (message.text.StartsWith("Abstand gehalten"))
			{
				// before holds the points of the previous frame, so the jump on the frame the
				// bonus message appears must be 100 to 110.
				Assert.InRange((int)points.GetValue(manager) - before, 100, 110);
				spots++;
				message.text = string.Empty;
			}
			before = (int)points.GetValue(manager);
			return GameObject.Find("Stats Panel") != null;
		}, 180));
		Assert.True(spots > 0);
		// The first three awards are for stages 1, 2 and 3, and the last one, given at the finish,
		// is again stage 3.
		Assert.Equal(new[] { 1, 2, 3 }, awarded.GetRange(0, 3));
		Assert.Equal(3, awarded[awarded.Count - 1]);
		Assert.Equal("Kurvenlicht", World.Text("Label Light System"));
		Assert.Equal("Stadt", World.Text("Label Road Type"));
		Assert.Equal(7, PlayerPrefs.GetInt("unlockedLevel"));
		Assert.InRange(GameState.instance.GetTrophy(6), 1, 3);
		int total = int.Parse(World.Text("Stats Total Points"));
		Assert.True(total > 0);
		Assert.Equal(total, PlayerPrefs.GetInt("points"));
		// The same total is saved and is the last score reported.
		Assert.Equal(total, GameCenter.GetInstance().reportedScores[GameCenter.GetInstance().reportedScores.Count - 1]);
	}

	[Fact]
	public void LeavingTheRoadCostsSecondsAndCallsTheRescue()
	{
		Race();
		World.Run(4);
		// Holding the left arrow for a second steers the car off the road.
		World.Do("key LeftArrow 1");
		Assert.True(World.RunUntil(() => World.Text("Label Message") == "Fahrbahn verlassen!", 3));
		Assert.StartsWith("+", World.Text("Label Penalty"));
		Assert.True(GameObject.Find("MainCar").GetComponent<Autopilot>().activated);
		Assert.True(World.Find<UITexture>("Autopilot Sign").enabled);

		// Back into the side within 3 seconds: the rescue comes only after 3 more seconds in it.
		GameObject car = GameObject.Find("MainCar");
		// An object tagged BlockCollider, passed to the car's trigger handlers by hand, counts as
		// the side of the road.
		GameObject side = new GameObject("Side");
		side.tag = "BlockCollider";
		Collider block = side.AddComponent<BoxCollider>();
		World.Run(5);
		car.SendMessage("OnTriggerEnter", block);
		World.Run(2);
		car.SendMessage("OnTriggerExit", block);
		car.SendMessage("OnTriggerEnter", block);
		// Re-entering restarts the wait: 1.5 seconds in, the autopilot is still on, and within 2
		// more it is switched off.
		World.Run(1.5f);
		Assert.True(car.GetComponent<Autopilot>().enabled);
		Assert.True(World.RunUntil(() => !car.GetComponent<Autopilot>().enabled, 2));
	}

	[Fact]
	public void ACarLongOffTheRoadGoesBackToTheStartScreenOnce()
	{
		Race();
		World.Run(4);
		int loads = 0;
		World.Find<SceneLoader>("SceneLoader").LoadingCompleted += () => loads++;
		// No road under the car any more: past 6 s the autopilot asks for the start screen every frame.
		foreach (Collider c in Object.FindSceneObjectsOfType(typeof(Collider)))
		{
			// Moving every road collider off the road layer leaves nothing under the car.
			if (c.gameObject.layer == LayerMask.NameToLayer("TopLightPotentiallyLit")) c.gameObject.layer = 0;
		}
		Assert.True(World.RunUntil(() => GameObject.Find("StartScreen") != null, 10));
		World.Run(1);
		Assert.Null(GameObject.Find("Game"));
		// Although the start screen is requested again and again, only one load finished.
		Assert.Equal(1, loads);
	}

	// A piece on the road layer across the road ahead of the car.
	static GameObject Piece(Transform car)
	{
		GameObject piece = new GameObject("Piece");
		piece.layer = LayerMask.NameToLayer("TopLightPotentiallyLit");
		piece.transform.position = car.position + car.forward * 20 + Vector3.up;
		piece.AddComponent<BoxCollider>().size = new Vector3(40, 0.5f, 40);
		return piece;
	}

	[Fact]
	public void PiecesWithoutRoadOrWaypointsAreDrivenOver()
	{
		Race();
		DriveWell();
		World.Run(6);
		Autopilot pilot = GameObject.Find("MainCar").GetComponent<Autopilot>();
		RoadController road = pilot.currentRoadController;
		GameObject obstacle = Piece(pilot.transform);
		// An obstacle with an empty list and no RoadController of its own.
		obstacle.AddComponent<RoadObstacle>().obstacles = new RoadObstacle.RoadObstacleContainer[0];
		World.Run(0.3f);
		// The pilot takes the piece's instance ID as its road name yet keeps the earlier road
		// controller, since the piece has none.
		Assert.Equal(obstacle.GetInstanceID().ToString(), pilot.currentRoadName);
		Assert.Same(road, pilot.currentRoadController);
		Object.DestroyImmediate(obstacle);

		// A road without waypoints: its target stays the default one, far behind the probe.
		System.IO.StringWriter log = new System.IO.StringWriter();
		// Debug output goes to a string, so any exception logged while the car meets the bare road
		// can be found.
		Debug.output = log;
		RoadController bare = Piece(pilot.transform).AddComponent<RoadController>();
		bare.waypointsL = bare.waypointsR = new WaypointContainer[0];
		World.Run(0.3f);
		Assert.Same(bare, pilot.currentRoadController);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void HighBeamInTownIsPunishedAndTheButtonSwitchesBack()
	{
		Race(LightManager.LightSystem.Halogen);
		World.Run(5);
		LightManager lights = World.Find<LightManager>("MainCar");
		// In town with halogen, switching to high beam brings a warning, and a second later a 5
		// second penalty.
		World.Do("press Button Light");
		Assert.Equal("Fernlicht ist nicht in der Stadt erlaub.", World.Text("Label Message"));
		World.Run(1);
		Assert.Equal("+5 Sekunden", World.Text("Label Penalty"));
		Assert.True(lights.IsManualHighBeamActivated);
		Assert.NotNull(GameObject.Find("Icon Fernlicht"));
		World.Do("press Button Light");
		Assert.False(lights.IsManualHighBeamActivated);
		Assert.NotNull(GameObject.Find("Icon Abblendlicht"));
		Assert.Null(GameObject.Find("Icon Fernlicht"));
	}

	[Fact]
	public void AutomaticLightsShowTheirIconAndIgnoreTheButton()
	{
		Race(LightManager.LightSystem.AFS);
		World.Run(5);
		Assert.NotNull(GameObject.Find("Icon Automatic"));
		// With AFS the lights are automatic: the button changes neither the icon nor brings the
		// town warning.
		World.Do("press Button Light");
		Assert.NotNull(GameObject.Find("Icon Automatic"));
		Assert.NotEqual("Fernlicht ist nicht in der Stadt erlaub.", World.Text("Label Message"));
	}

	[Fact]
	public void PauseStopsClockAndCarUntilResumed()
	{
		Race();
		World.Run(6);
		Transform car = GameObject.Find("MainCar").transform;
		World.Do("press Button Pause");
		// The clock label and the car's position are taken just after pausing and must not change
		// over 2 seconds.
		string clock = World.Text("Label Milliseconds");
		Vector3 position = car.position;
		World.Run(2);
		Assert.Equal(clock, World.Text("Label Milliseconds"));
		Assert.Equal(position, car.position);
		// The player's debug text is written anew each frame, not added to.
		string debugText = (string)typeof(Player).GetField("output", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car.GetComponent<Player>());
		// Under 200 characters after eight seconds of play shows the text is not growing frame by
		// frame.
		Assert.True(debugText.Length < 200);
		World.Do("press Button Resume");
		World.Run(1);
		Assert.NotEqual(clock, World.Text("Label Milliseconds"));
		Assert.NotEqual(position, car.position);
	}

	[Theory]
	[InlineData(3, new[] { "AllesBronze", "AllesGold", "AllesSilber", "HalfDone" })]
	[InlineData(2, new[] { "AllesBronze", "AllesSilber", "HalfDone" })]
	[InlineData(1, new[] { "AllesBronze", "HalfDone" })]
	public void TheFinishReportsTheAchievementsDue(int lowestTrophy, string[] due)
	{
		GameManager manager = Race();
		GameState.instance.level = 6;
		// Every level gets trophy 3 except level 12, which gets the case's lowest; each step down
		// loses one achievement, Gold at 2 and Silber as well at 1.
		for (int level = 1; level <= 12; level++) GameState.instance.SetTrophy(level, 3);
		GameState.instance.SetTrophy(12, lowestTrophy);
		// Clearing the achievements first leaves only those this finish reports.
		GameCenter.GetInstance().achievements.Clear();
		World.Run(3.5f);
		manager.SetFinish();
		World.Run(1.5f);
		Assert.Equal("Ziel!!!", World.Text("Label Message"));
		// The expected arrays are already in sorted order, to match the SortedSet of the keys.
		Assert.Equal(due, new System.Collections.Generic.SortedSet<string>(GameCenter.GetInstance().achievements.Keys));
	}

	[Fact]
	public void StageAwardsFollowTheLaneAndFlawlessBonus()
	{
		GameManager manager = Race();
		// The first award, with no penalty yet, brings 500 points and 3 stars; after a penalty the
		// next brings 250 and the text for a well-driven section.
		manager.PlayerProgress(5, 1);
		Assert.Contains("+500 Punkte", World.Text("Label Message"));
		Assert.Contains("+3 Sterne", World.Text("Label Message"));
		manager.AddPlayerPenalty(1);
		manager.PlayerProgress(6, 2);
		Assert.StartsWith("Strecke gut gefahren", World.Text("Label Message"));
		Assert.Contains("+250 Punkte", World.Text("Label Message"));
		World.Run(3.5f);
		// The car is stopped and 13 seconds pass before the third award, which then counts as
		// flawless with one star.
		GameObject.Find("MainCar").GetComponent<Player>().StopCar();
		World.Run(13);
		manager.PlayerProgress(7, 3);
		Assert.StartsWith("Strecke fehlerfrei gefahren", World.Text("Label Message"));
		Assert.Contains("+1 Stern ", World.Text("Label Message"));
	}

	[Fact]
	public void TimeScoresAndTrophyAtTheFinish()
	{
		GameManager manager = Race();
		// A 45 second penalty still gives 150 time points, 6 stars and trophy 2 for level 1, and
		// unlocks level 2.
		manager.AddPlayerPenalty(45);
		manager.ShowStatsPanel();
		Assert.Equal("150", World.Text("Stats Time Points"));
		Assert.Equal("6", World.Text("Stats Time Stars"));
		// Level 1's trophy sits in the lowest two bits, so the stored value is just 2.
		Assert.Equal(2, PlayerPrefs.GetInt("trophies"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevel"));

		// A second race with halogen in town and a penalty earns 1: the saved 2 stays.
		Time.timeScale = 1;
		GameState.instance.route[0].lightMode = LightManager.LightSystem.Halogen;
		World.Do("scene Game");
		manager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		World.Run(9);
		manager.AddPlayerPenalty(1);
		manager.ShowStatsPanel();
		Assert.Equal(2, PlayerPrefs.GetInt("trophies"));
	}

	[Theory]
	[InlineData(1, LightManager.LightSystem.Halogen, 2)]
	[InlineData(1, LightManager.LightSystem.AFS, 3)]
	[InlineData(2, LightManager.LightSystem.AFS, 2)]
	[InlineData(2, LightManager.LightSystem.aHDG, 3)]
	public void TheSystemTrophyNeedsTheRightSystemForTheRoad(int level, LightManager.LightSystem light, int trophy)
	{
		World.Start();
		GameState.instance.LoadLevel(level);
		GameState.instance.route[0].lightMode = light;
		World.Do("scene Game");
		DriveWell();
		World.Run(9);
		GameManager manager = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		manager.ShowStatsPanel();
		// Level 1 gives 3 for AFS against 2 for Halogen, and level 2 gives 3 for aHDG against 2
		// for AFS.
		Assert.Equal(trophy, GameState.instance.GetTrophy(1));
	}
}
