/*
 * Runs one race in a Unity scene, from the countdown through a route of road sections to the stats
 * panel at the finish. Start reads the route from GameState, sets up the first section and
 * subscribes to RoadBuilder events. The builder works one section ahead: OnSectionBuilt queues the
 * next section, and OnSectionExit moves roadSectionIndex on. Other scripts report driving through
 * PlayerProgress, AddPlayerPenalty and LaneBonusKeepAlive. These feed the points, the stars and
 * the bonus flags. Update redraws the HUD every frame, and RaceFinished ends the race by saving
 * totals, a trophy level and achievements.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Debug = UnityEngine.Debug;

public class GameManager : MonoBehaviour
{

    public GameObject MainCar;
    /// <summary>
    /// Debug text rebuilt from scratch in every Update call.
    /// </summary>
    private string output = string.Empty;
	public RoadBuilder roadBuilder;
	public SceneRoot sceneRoot;
	
	/// <summary>
	/// Taken from MainCar in Start; SetLightMode and the label coroutines depend on it being set.
	/// </summary>
	private LightManager lightManager;
	/// <summary>
	/// Index into GameState.instance.route of the section the player is on; only OnSectionExit
	/// advances it, so it can reach route.Length after the last section.
	/// </summary>
	private int roadSectionIndex;

    public UILabel timeMinutesLabel;
	public UILabel timeSecondsLabel;
    public UILabel timeMilisecondsLabel;
	public UILabel timePenaltyLabel;
	
    public UILabel pointsLabel;
    public UILabel starsLabel;
	
    public UILabel lightSystemLabel;
    public UILabel lightFunctionLabel;
	
	public Transform statsTransform;
	public UILabel statsRoutePoints;
    public UILabel statsRouteStars;
    public UILabel statsTimePoints;
    public UILabel statsTimeStars;
    public UILabel statsSystemPoints;
	public UILabel statsSystemStars;
	public UILabel statsPreviousPoints;
	public UILabel statsPreviousStars;
	public UILabel statsTotalPoints;
    public UILabel statsTotalStars;
	
	public UITexture autopilot;
	
	public UILabel messageLabel;
	
	public UIButton lightSwitchButton;
	
	/// <summary>
	/// Set to Time.timeSinceLevelLoad in Start; race timing itself comes from gameTimer.
	/// </summary>
	private float playerTimeOffset = 0;
	private int playerPoints = 0;
	private int playerStars = 0;
	private int playerPenalty = 0;
	
	/// <summary>
	/// The display values trail the real ones so the HUD counts up instead of jumping.
	/// </summary>
	private int displayPoints = 0;
	private int displayPenalty = 0;
	private int displayStars = 0;
	
	/// <summary>
	/// Both start at -1 in Start, so the first PlayerProgress call always sees a change.
	/// </summary>
	private int playerSegment = 0;
	private int playerStage = 0;

	private Player player;
	
	public GUIStyle debugStyle;
	
	/// <summary>
	/// Seconds a LaneBonusKeepAlive call buys before the lane bonus lapses.
	/// </summary>
	private float laneBonusTimeout = 6.0f;
	/// <summary>
	/// Flags without "complete" cover the current section and are re-armed in PlayerProgress; the
	/// "complete" flags cover the whole race, are only ever cleared, and feed CalculateTrophy.
	/// </summary>
	private bool laneBonusCharged = true;
	private bool flawlessBonusCharged = true;
	private bool systemBonusCharged = true;
	private bool completeLaneBonusCharged = true;
	private bool completeFlawlessBonusCharged = true;
	private bool completeSystemBonusCharged = true;
	
	/// <summary>
	/// Seconds left on the current message; Update maps it to the label's brightness and alpha.
	/// </summary>
	private float messageFade = 0;
	private float laneBonusTimer = 0;
	
	private bool defensiveDriver = false;
	
	public AudioClip starSound;
	public AudioClip readySound;
	public AudioClip goSound;
	public AudioClip finishSound;
	public AudioClip crashSound;
	
	private bool finished = false;
	
	/// <summary>
	/// Runs only between StartRaceTimer at the countdown's end and StopRaceTimer in RaceFinished,
	/// so the countdown is not timed.
	/// </summary>
	private Stopwatch gameTimer;
	
	public void SetDefensiveDriver(bool def)
	{
		this.defensiveDriver = def;
	}
	
	public Stopwatch GetGameTimer()
	{
		return this.gameTimer;
	}
	
	public LightManager GetLightManager()
	{
		return this.lightManager;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Setup assumes GameState.instance.route has at least one entry, since route[0] is read
		// directly below.
		GameState.instance.debugStyle = debugStyle;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		GameState.instance.routeLength = GameState.instance.route.Length;
		
		this.gameTimer = new Stopwatch();
		
		// The car stays inactive until OnSegmentAdded sees the first road segment.
		MainCar.SetActiveRecursively(false);
		player = MainCar.GetComponent<Player>();
		
		this.lightManager = MainCar.GetComponent<LightManager>();
		
		
		GameObjectPool.Instance.Clear();
		
		this.SetLightMode( GameState.instance.route[0].lightMode );
		roadBuilder.StartRoadType = GameState.instance.route[0].roadType; 

		
		roadBuilder.SetRoadType(GameState.instance.route[0].roadType, GameState.instance.route[0].difficulty);
		
		
		// Handlers are attached before Init so events raised during Init are not lost.
		roadBuilder.SectionBuilt +=new RoadBuilder.SectionBuiltHandler(OnSectionBuilt);
		roadBuilder.SectionExit +=new RoadBuilder.SectionExitHandler(OnSectionExit);
		roadBuilder.SegmentAdded +=new RoadBuilder.SegmentAddedHandler(OnSegmentAdded);
		roadBuilder.Init();
		
		playerTimeOffset = Time.timeSinceLevelLoad;
		
		this.statsTransform.gameObject.active = false;
		
		this.playerSegment = -1;
		this.playerStage = -1;

		
		// The first lane-bonus window is twice the normal timeout (12 s) to cover the countdown.
		this.laneBonusTimer = Time.timeSinceLevelLoad + (this.laneBonusTimeout*2.0f);
		this.laneBonusCharged = true;
		this.flawlessBonusCharged = true;
		this.systemBonusCharged = true;
		this.completeLaneBonusCharged = true;
		this.completeFlawlessBonusCharged = true;
		this.completeSystemBonusCharged = true;
		
		this.defensiveDriver = false;
	
		StartCoroutine(RaceStarted());
	
	}
	
	// Update is called once per frame
	void Update ()
	{		
	
		// If something changed the light mode away from the current section's mode, it is forced
		// back here and both labels are refreshed at once, without the delay LightsystemChange
		// uses.
		if(this.roadSectionIndex < GameState.instance.route.Length)
		{
			if(GameState.instance.route[this.roadSectionIndex].lightMode != this.GetLightManager().Mode)
			{
				output = "FAIL\n";
				this.SetLightMode( GameState.instance.route[this.roadSectionIndex].lightMode);			
				string targetString;
				switch(this.lightManager.Mode)
				{
				case LightManager.LightSystem.Halogen:
					targetString = LanguageManager.instance.GetText("Halogen");
					break;
				case LightManager.LightSystem.TurnLight:
					targetString = LanguageManager.instance.GetText("Abbiegelicht");			
					break;
				case LightManager.LightSystem.AFS:
					targetString = LanguageManager.instance.GetText("Adaptives Frontlichtsystem");		
					break;
				case LightManager.LightSystem.aHDG:
					targetString = LanguageManager.instance.GetText("Adaptive Hell-Dunkel-Grenze");
					break;
				case LightManager.LightSystem.CurveLight:
					targetString = LanguageManager.instance.GetText("Kurvenlicht");
					break;
				case LightManager.LightSystem.vHDG:
					targetString = LanguageManager.instance.GetText("Blendfreies Fernlicht");
					break;
				default: 
					targetString =string.Empty;
					break;
				} 
				                
	        	lightSystemLabel.text= targetString;
				
				string lightFunctionText;
						
				// This picks the road type from the route entry, while LightsystemChange asks the
				// player for the road it is on.
				switch(GameState.instance.route[this.roadSectionIndex].roadType)
				{
				case RoadBuilder.RoadType.City:
					lightFunctionText = LanguageManager.instance.GetText("Stadt");
					break;
				case RoadBuilder.RoadType.Country:
					lightFunctionText = LanguageManager.instance.GetText("Landstraße");
					break;
				case RoadBuilder.RoadType.CountryHills:
					lightFunctionText = LanguageManager.instance.GetText("Gebirge");
					break;
				case RoadBuilder.RoadType.Motorway:
					lightFunctionText = LanguageManager.instance.GetText("Autobahn");
					break;
				default: 
					lightFunctionText =" ";
					break;
				}
				
				lightFunctionLabel.text = lightFunctionText;
			}	
			else
			{
				output =  GameState.instance.route[this.roadSectionIndex].lightMode.ToString() + "\n";
			} 
		}
		 
		output += "GameManager\n";
		
		for(int i = 0; i < GameState.instance.route.Length; i++)
		{
			output += "Light[" + i + "]: " + GameState.instance.route[i].lightMode.ToString() + "\n";
		}
		
		// Example: 83.456 s shows 01, 23, 45, with the last field in hundredths.
		float elapsedSeconds = (float)GetElapsedTimeInMilliseconds() / 1000f; 
        int minutes = Mathf.FloorToInt(elapsedSeconds / 60F);
        int seconds = Mathf.FloorToInt(elapsedSeconds % 60);
        int hundredths = Mathf.FloorToInt((elapsedSeconds % 1) * 100);
        timeMinutesLabel.text = string.Format("{0:00}", minutes);
        timeSecondsLabel.text = string.Format("{0:00}", seconds);
        timeMilisecondsLabel.text = string.Format("{0:00}", hundredths);
		
		
		
		// Points count up by 5 per frame. When the gap is not a multiple of 5, the display can
		// pass the target by up to 4 for one frame before the else branch snaps it back. Example:
		// 0 toward 12 shows 5, 10, 15, then 12.
		if(displayPoints < playerPoints)
		{
			displayPoints+=5;	
		}
		else
		{
			displayPoints = playerPoints;
		}
		
		displayStars = playerStars;
		
		pointsLabel.text = displayPoints.ToString();
		starsLabel.text = displayStars.ToString();
		
		
		
		// The penalty counter climbs one second every fourth frame, so a 3 s penalty takes about
		// 12 frames to show in full.
		if(displayPenalty < playerPenalty && Time.frameCount % 4 == 0)
		{
			displayPenalty++;	
		}
		
		if(playerPenalty > 0)
		{
			timePenaltyLabel.text = "+" + displayPenalty.ToString() + " " + LanguageManager.instance.GetText("Sekunden");
		}
		else
		{
			timePenaltyLabel.text = string.Empty;	
		}
		
		output += "Section " + this.roadSectionIndex + "\n";
		
		// With length 2 the label stays white for about one second, then dims with the remaining
		// time, and goes fully transparent below 0.1 s.
		if(this.messageFade > 0)
		{
			if(this.messageFade > 1.0f)
			{
				this.messageLabel.color = Color.white;	
			}
			else if(this.messageFade < 0.1f)
			{
				this.messageLabel.color = new Color(1,1,1,0);	
			}
			else
			{
				this.messageLabel.color = new Color(messageFade,messageFade,messageFade,messageFade);
			}
			
			this.messageFade -=Time.deltaTime;
		}
		// Once no keep-alive has arrived within the timeout, both lane flags drop. The section
		// flag is re-armed at the next section, but the race-wide one stays cleared.
		if(this.laneBonusTimer - Time.timeSinceLevelLoad < 0)
		{
			
			this.completeLaneBonusCharged = false;
			this.laneBonusCharged = false;
		}
		
		output += "Lane Bonus: " + (this.laneBonusTimer - Time.timeSinceLevelLoad) + " " + laneBonusCharged.ToString() + "\n";
		
	}
	

	/// <summary>
	/// Fires only for the first segment, because the handler unsubscribes itself before activating
	/// the car.
	/// </summary>
	private void OnSegmentAdded(GameObject segment)
	{
		Debug.Log("Segment added " + segment.name );
		roadBuilder.SegmentAdded -=new RoadBuilder.SegmentAddedHandler(OnSegmentAdded);
		Debug.Log("Activate Player Car");
		MainCar.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// The builder works one section ahead, so this queues the section after the current index, or
	/// the finish once the route is used up. Example: with 3 sections and index 2, nothing follows,
	/// so SetFinish is called.
	/// </summary>
	private void OnSectionBuilt()
	{
		Debug.Log("Section built");
		if( (this.roadSectionIndex+1) < GameState.instance.routeLength)
		{
			Debug.Log("Next Segment " + GameState.instance.route[this.roadSectionIndex+1].roadType.ToString() );
			roadBuilder.SetRoadType(GameState.instance.route[this.roadSectionIndex+1].roadType, GameState.instance.route[this.roadSectionIndex+1].difficulty);
		}
		else
		{
			roadBuilder.SetFinish();
		}

	}
	
	/// <summary>
	/// Called when the player leaves a section; Update and PlayerProgress then read the next route
	/// entry.
	/// </summary>
	private void OnSectionExit()
	{
		this.roadSectionIndex +=1;
	}
	
	/// <summary>
	/// The body runs only when both segment and stage differ from the last call; either way the
	/// last call's values are stored.
	/// </summary>
	public void PlayerProgress(int segment, int stage)
	{
		if(playerSegment != segment && playerStage != stage)
		{
			// Past the route's end (the finish stage after the last section's exit) no mode is set.
			if(this.roadSectionIndex < GameState.instance.route.Length)
			{
				SetLightMode( GameState.instance.route[this.roadSectionIndex].lightMode );
			}
			// At stage 0 the label update waits 5 s, presumably past the countdown; later stages
			// wait 1 s.
			float delay = 1;
			if(stage == 0)
			{
				delay = 5;
			}
			
			// Scores the section just left. Lane kept and no penalty gives 500 points and 3 stars.
			// Lane kept with a penalty gives 250 and 2. A lapsed lane timer gives 250 and 1,
			// whether or not there was a penalty.
			if(stage > 0)
			{
				if(laneBonusCharged)
				{
					if(flawlessBonusCharged)
					{
						AddPlayer(500,3,LanguageManager.instance.GetText("Strecke perfekt gefahren"));
					}
					else
					{
						AddPlayer(250,2,LanguageManager.instance.GetText("Strecke gut gefahren"));	
					}
				}
				else
				{
					AddPlayer(250,1,LanguageManager.instance.GetText("Strecke fehlerfrei gefahren"));
				}
			}
			
			this.laneBonusCharged = true;
			this.flawlessBonusCharged = true;
			
			StartCoroutine( LightsystemChange(delay) );	
		}
		
		playerSegment = segment;
		playerStage = stage;
		
	}
	
	/// <summary>
	/// The finished flag makes RaceFinished run once, however often the finish is reported.
	/// </summary>
	public void SetFinish()
	{
		if(this.finished == false)
		{
			StartCoroutine(RaceFinished());
			this.finished = true;
		}
	}
	
	public void SetLightMode(LightManager.LightSystem mode )
	{
		this.lightManager.Mode = mode;
		
		// The check runs as a coroutine so the toggle lookup happens after the mode change.
		StartCoroutine(LightSwitchCheck());
	}
	
	private IEnumerator LightSwitchCheck()
	{
		// WaitForSeconds(0) pushes the rest into a later frame.
		yield return new WaitForSeconds(0f);
		
		ToggleFernlicht toggleFernlicht = FindObjectOfType(typeof(ToggleFernlicht)) as ToggleFernlicht;
		
		if(toggleFernlicht != null)
		{
			toggleFernlicht.TargetLightManager = this.lightManager;
		}
		
		if(toggleFernlicht != null)
		{
			// The toggle goes into automatic mode only when the current light system has no manual
			// high beam.
			toggleFernlicht.SetAutomaticMode(!this.lightManager.HasManualHighBeam );
		}
		
	}
	
	/// <summary>
	/// After the delay, refreshes both HUD labels for the current mode and road, then clears the
	/// system bonus flags if the mode does not suit the road the player is on.
	/// </summary>
	private IEnumerator LightsystemChange(float delay )
	{
		yield return new WaitForSeconds(delay);
		string targetString;
		switch(this.lightManager.Mode)
		{
		case LightManager.LightSystem.Halogen:
			targetString = LanguageManager.instance.GetText("Halogen");
			break;
		case LightManager.LightSystem.TurnLight:
			targetString = LanguageManager.instance.GetText("Abbiegelicht");			
			break;
		case LightManager.LightSystem.AFS:
			targetString = LanguageManager.instance.GetText("Adaptives Frontlichtsystem");		
			break;
		case LightManager.LightSystem.aHDG:
			targetString = LanguageManager.instance.GetText("Adaptive Hell-Dunkel-Grenze");
			break;
		case LightManager.LightSystem.CurveLight:
			targetString = LanguageManager.instance.GetText("Kurvenlicht");
			break;
		case LightManager.LightSystem.vHDG:
			targetString = LanguageManager.instance.GetText("Blendfreies Fernlicht");
			break;
		default: 
			targetString =string.Empty;
			break;
		}
			                
        lightSystemLabel.text= targetString;
		
		string lightFunctionText;
		// Unlike the light-system switch, the road name is kept as a key here and translated once
		// below.
		switch( player.GetCurrentRoadType() )
		{
		case RoadBuilder.RoadType.City:
			lightFunctionText = "Stadt";
			break;
		case RoadBuilder.RoadType.Country:
			lightFunctionText = "Landstraße";
			break;
		case RoadBuilder.RoadType.CountryHills:
			lightFunctionText = "Gebirge";
			break;
		case RoadBuilder.RoadType.Motorway:
			lightFunctionText = "Autobahn";
			break;
		default: 
			lightFunctionText =" ";
			break;
		}
		
		lightFunctionLabel.text = LanguageManager.instance.GetText(lightFunctionText);
		
		Debug.LogWarning("GameManager: " +this.lightManager.Mode.ToString() + ":" +  player.GetCurrentRoadType() .ToString() );
		
		// Modes that clear the system bonus: Halogen, aHDG and vHDG in the city; Halogen and
		// TurnLight on country roads; everything except aHDG and vHDG on the motorway.
		// CountryHills has no case, so no mode clears it there.
		switch( player.GetCurrentRoadType() )
		{
		case RoadBuilder.RoadType.City:
			switch(this.lightManager.Mode)
			{
			case LightManager.LightSystem.Halogen:
			case LightManager.LightSystem.aHDG:
			case LightManager.LightSystem.vHDG:
							
								this.completeSystemBonusCharged= false;
								this.systemBonusCharged = false;
							
							break;
			case LightManager.LightSystem.TurnLight:
							break;
			case LightManager.LightSystem.CurveLight:				
							break;
			case LightManager.LightSystem.AFS:
							break;
			}
				break;
		case RoadBuilder.RoadType.Country:				
			switch(this.lightManager.Mode)
			{
			case LightManager.LightSystem.Halogen:	
			case LightManager.LightSystem.TurnLight:					
							
								this.completeSystemBonusCharged= false;
								this.systemBonusCharged = false;
							
							break;
			case LightManager.LightSystem.CurveLight:
							break;
			case LightManager.LightSystem.AFS:
							break;
			case LightManager.LightSystem.aHDG:
							break;
			case LightManager.LightSystem.vHDG:
							break;
			}
			break;
		case RoadBuilder.RoadType.Motorway:
			switch(this.lightManager.Mode)
			{
			case LightManager.LightSystem.Halogen:	
			case LightManager.LightSystem.TurnLight:
			case LightManager.LightSystem.CurveLight:
			case LightManager.LightSystem.AFS:
			
								this.completeSystemBonusCharged= false;
								this.systemBonusCharged = false;
							
							break;
			case LightManager.LightSystem.aHDG:
							break;
			case LightManager.LightSystem.vHDG:
							break;
			}
			break;
		}
	}
	
	/// <summary>
	/// Adds points silently, with no message or sound, unlike AddPlayer.
	/// </summary>
	public void AddPlayerPoints(int i)
	{
		playerPoints += i;
	}
	
	public void AddPlayerStars(int i)
	{
		AddPlayerStars(i,string.Empty);
	}
	
	public void AddPlayerStars(int i, string reason)
	{
		AddPlayer(0,i,reason);
	}
	
	/// <summary>
	/// Adds to both totals and shows a message with the reason on its own line. Singular or plural
	/// wording is chosen from each count. The star sound plays for one or more stars. A count of
	/// zero or below adds no text for that part.
	/// </summary>
	public void AddPlayer(int points, int stars, string reason)
	{
		string message = string.Empty;
		playerPoints += points;
		this.playerStars += stars;
		
		if(reason != string.Empty)
		{
			message = message + reason + "\n";
		}
			
		if(stars > 1)
		{
			message = message + " +" + stars.ToString() + " " + LanguageManager.instance.GetText("Sterne") + " ";
			audio.PlayOneShot(starSound);
		}
		else if(stars == 1)
		{
			message = message + " +" + stars.ToString() + " " + LanguageManager.instance.GetText("Stern") + " ";
			audio.PlayOneShot(starSound);
		}			
		
		if(points > 1)
		{
			message = message + " +" + points.ToString() + " " + LanguageManager.instance.GetText("Punkte") + " ";
		}
		else if(points == 1)
		{
			message = message + " +" + points.ToString() + " " + LanguageManager.instance.GetText("Punkt") + " ";
		}							
		
		ShowMessage(message);	
	}

	
	/// <summary>
	/// Penalty seconds are added to the race time in ShowStatsPanel. Both flawless flags drop,
	/// costing the section's top award and one trophy level.
	/// </summary>
	public void AddPlayerPenalty(int i)
	{
		playerPenalty += i;
		this.completeFlawlessBonusCharged = false;
		this.flawlessBonusCharged = false;
	}
	
	public void RepositionPlayer()
	{
		player.StopAndFadeCar();
		audio.PlayOneShot(this.crashSound,0.3f);
		Debug.Log ("PS2");
	}
	
	/// <summary>
	/// Same crash sound as RepositionPlayer, but it has the player handle leaving the road instead
	/// of stopping and fading the car.
	/// </summary>
	public void NewDirection()
	{
		player.PlayerLeftRoad();
		Debug.Log(GetComponent<AudioSource>().isPlaying);
		audio.PlayOneShot(this.crashSound,0.3f);
		Debug.Log ("PS1");
	}
	
	public void ClearObstacles()
	{
		player.ClearObstacles();
	}
	
	public void StartRaceTimer()
	{
		this.gameTimer.Start();
	}

	public void StopRaceTimer()
	{
		this.gameTimer.Stop();
	}
	

	
	public void ResetRaceTimer()
	{
		this.gameTimer.Reset();
	}
	
	/// <summary>
	/// Returns " " before Start has created the timer. Otherwise it gives minutes, seconds and
	/// hundredths, e.g. 01:23.45.
	/// </summary>
	public string GetElapsedTime()
	{
		string result = " ";
		if(this.gameTimer != null )
		{
       		result =string.Format("{0:00}:{1:00}.{2:00}", 
           	this.gameTimer.Elapsed.Minutes, 
           	this.gameTimer.Elapsed.Seconds,
           	this.gameTimer.Elapsed.Milliseconds/10);
		}
		return result;
	}
	
	/// <summary>
	/// Truncates toward zero, so 89.9 s gives 89.
	/// </summary>
	public int GetElapsedTimeInSeconds()
	{
		return (int)this.gameTimer.Elapsed.TotalSeconds;
	}
	
	public double GetElapsedTimeInMilliseconds()
	{
		return this.gameTimer.Elapsed.TotalMilliseconds;
	}
	
	/// <summary>
	/// The star cost is taken from the saved stars first, so the "previous" figure shown is already
	/// net of it. Penalty seconds count as race time for both time scores. Totals become the new
	/// saved values, the next level unlocks only when this was the highest unlocked one, and the
	/// game is paused by setting the time scale to 0.
	/// </summary>
	public void ShowStatsPanel()
	{
		GameState.instance.stars -= GameState.instance.starsCost;
		GameState.instance.starsCost = 0;
		this.statsTransform.gameObject.SetActiveRecursively(true);
		
		int seconds = GetElapsedTimeInSeconds();
		// Example: 80 s driven plus 5 s penalty scores as 85 s.
		int timePoints = CalculateTimePoints(seconds + this.playerPenalty );
		int timeStars = CalculateTimeStars(seconds + this.playerPenalty );
		
		this.statsRoutePoints.text = this.playerPoints.ToString();
		this.statsRouteStars.text = this.playerStars.ToString();
		
		this.statsTimePoints.text = timePoints.ToString();
		this.statsTimeStars.text = timeStars.ToString();
		
		this.statsPreviousPoints.text = GameState.instance.points.ToString();
		this.statsPreviousStars.text = GameState.instance.stars.ToString();
		
		int totalPoints = this.playerPoints + timePoints + GameState.instance.points;
		int totalStars = this.playerStars + timeStars + GameState.instance.stars;

		// The leaderboard gets the running total, which includes points from earlier saved races.
		GameCenter.GetInstance().ReportScoreToLeaderboard(totalPoints);
		
		this.statsTotalPoints.text = totalPoints.ToString();
		this.statsTotalStars.text = totalStars.ToString();

		//only assign a higher trophy 
		int newTrophy = CalculateTrophy();
		int oldTrophy = GameState.instance.GetTrophy();
		if(newTrophy > oldTrophy)
		{
			GameState.instance.SetTrophy(newTrophy);
		}
		
		GameState.instance.points = totalPoints;
		GameState.instance.stars = totalStars;
		
		if(GameState.instance.unlockedLevel == GameState.instance.level)
		{
			GameState.instance.unlockedLevel += 1; 
		}
		
		
		GameState.instance.SavePrefs();
		
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Pays 10 points per second under par, capped at 30 s. Example: 3 sections give a 90 s par; 75
	/// s scores 15 * 10 = 150, and 60 s or less scores the 300 maximum.
	/// </summary>
	private int CalculateTimePoints(int seconds)
	{
		//determine par time 30 seconds per segment
		int parTime = GameState.instance.routeLength * 30;
		//max 30 diff per lvl
		return Mathf.Clamp(  parTime - seconds ,0,30) * 10;
	}
	 
	/// <summary>
	/// Every full 30 s of the 90 s window left unused is worth 2 stars, using integer division.
	/// Example: par 90, 130 s is 40 over, (90 - 40) / 30 = 1, so 2 stars. At par or under gives 6,
	/// and 150 s or more gives 0.
	/// </summary>
	private int CalculateTimeStars(int seconds)
	{
		//determine par time 30 seconds per segment
		int parTime =  GameState.instance.routeLength * 30;
		return Mathf.FloorToInt( ( 90 - Mathf.Clamp(  seconds - parTime,0,90))/ 30)* 2;
	}
	
	/// <summary>
	/// One level per race-wide flag still set, from 0 to 3.
	/// </summary>
	private int CalculateTrophy()
	{
		int result = 0;
		if(this.completeFlawlessBonusCharged) result++;
		if(this.completeLaneBonusCharged) result++;
		if(this.completeSystemBonusCharged) result++;
		
		return result;
	}
	
	/// <summary>
	/// The time argument is not read; the blink sequence below has a fixed length.
	/// </summary>
	public void ShowAutopilot(float time)
	{
		StartCoroutine("ShowAutopilotRoutune");
	}
	
	/// <summary>
	/// Blinks the autopilot image three times. Each round holds full alpha for the tween's 1 s
	/// delay, then fades over 0.3 s, which is why each wait is 1.3 s. The tween is reused if one is
	/// already attached, and destroyed at the end.
	/// </summary>
	private IEnumerator ShowAutopilotRoutune()
	{
		this.autopilot.enabled = true;
		this.autopilot.alpha = 1.0f;
		
		TweenAlpha mytween;
		if(this.autopilot.gameObject.GetComponent<TweenAlpha>() == null)
		{
			mytween = this.autopilot.gameObject.AddComponent<TweenAlpha>();
		}
		else
		{
			mytween = this.autopilot.gameObject.GetComponent<TweenAlpha>();
		}
		mytween.Reset();
		mytween.duration = 0.3f;
		mytween.from = 1.0f;
		mytween.to = 0.0f;
		mytween.delay = 1.0f;
		mytween.style = UITweener.Style.Once;
		mytween.Reset();
		mytween.Play(true);
		
		yield return new WaitForSeconds(1.3f );
		
		this.autopilot.alpha = 1.0f;
		mytween.Reset();
		mytween.Play(true);
		
		yield return new WaitForSeconds(1.3f );
		
		mytween.Reset();
		
		this.autopilot.alpha = 1.0f;
		mytween.Play(true);
		
		yield return new WaitForSeconds(1.3f );
			
		
		this.autopilot.enabled = false;
		
		if(this.autopilot.gameObject.GetComponent<TweenAlpha>() != null)
		{
			Destroy(mytween);
		}
		
	}
	
	/// <summary>
	/// Holds the car through a three-second countdown; the timer and the car start together on the
	/// final message.
	/// </summary>
	private IEnumerator RaceStarted ()
	{
		yield return new WaitForSeconds(0f );
		player.StopCar();
		
		yield return new WaitForSeconds(1f );
		// The two "ready" messages get a length of 1 so each has faded before the next appears.
		ShowMessage(LanguageManager.instance.GetText("Achtung..."),1);
		audio.PlayOneShot(readySound);
		
		yield return new WaitForSeconds(1f );
		ShowMessage(LanguageManager.instance.GetText("Fertig..."),1);
		audio.PlayOneShot(readySound);
		
		yield return new WaitForSeconds(1f );
		ShowMessage(LanguageManager.instance.GetText("Los!!!"));
		audio.PlayOneShot(goSound);
		StartRaceTimer();
		player.StartCar();
	}
	
	/// <summary>
	/// Walks the saved trophies of levels 1 to 12 and stops at the first one below gold, lowering
	/// the tiers it rules out. Each tier reached also re-reports the lower tiers at 100.
	/// </summary>
	private void CheckAchievementProgress()
	{
		bool allBronze = true;
		bool allSilver = true;
		bool allGold = true;
		for(int i = 1; i < 13; i++ )
		{
			int trophy = GameState.instance.GetTrophy(i);
			if(trophy == 0)
			{
				allGold = false;
				allSilver = false;
				allBronze = false;
				break;
			}
			
			if(trophy == 1 )
			{			
				allGold = false;
				allSilver = false;
				break;
			}
			
			if(trophy == 2)
			{
				allGold = false;
				break;
			}
		}
		
		if(allBronze)
		{
			GameCenter.GetInstance().AddAchievementProgress("AllesBronze",100);
		}
		
		if(allSilver)
		{
			GameCenter.GetInstance().AddAchievementProgress("AllesBronze",100);
			GameCenter.GetInstance().AddAchievementProgress("AllesSilber",100);
		}
		
		if(allGold)
		{
			GameCenter.GetInstance().AddAchievementProgress("AllesBronze",100);
			GameCenter.GetInstance().AddAchievementProgress("AllesSilber",100);
			GameCenter.GetInstance().AddAchievementProgress("AllesGold",100);
		}	
	}
	
	/// <summary>
	/// The finish jingle loops while the car and engine stop. The stats panel opens 0.8 s later;
	/// because it sets the time scale to 0, the achievement calls come right after it in the same
	/// step.
	/// </summary>
	private IEnumerator RaceFinished ()
	{
		ShowMessage(LanguageManager.instance.GetText("Ziel!!!"));
		yield return new WaitForSeconds(0.2f);
		audio.clip = finishSound;
		audio.volume = 0.7f;
		audio.loop = true;
		audio.Play();
		player.StopCar();
		player.StopEngine();
		StopRaceTimer();
		yield return new WaitForSeconds(0.8f);
		
		ShowStatsPanel();
		
		
		// check gamecenter achievements
		if(GameState.instance.level >= 6)
		{
			GameCenter.GetInstance().AddAchievementProgress("HalfDone",100);
		}
		if( GameState.instance.level == 12 )
		{
			GameCenter.GetInstance().AddAchievementProgress("FinishedGame",100);
		}
		
		if(this.defensiveDriver)
		{
			GameCenter.GetInstance().AddAchievementProgress("DefensiveDriver",100);
		}
		
		CheckAchievementProgress();
	}
	
	public void ShowMessage( string message )
	{
		ShowMessage(message,2);
	}
	
	/// <summary>
	/// The length is in seconds and becomes the fade counter that Update runs down.
	/// </summary>
	public void ShowMessage(string message, int length)
	{
		this.messageLabel.text = message;
		this.messageFade = length;
	}
	
	/// <summary>
	/// Other scripts must call this at least every 6 s to keep the lane bonus alive.
	/// </summary>
	public void LaneBonusKeepAlive()
	{
		this.laneBonusTimer = Time.timeSinceLevelLoad + this.laneBonusTimeout;
	}
	
	
}
