/*
 * Keeps the player's progress in one component and mirrors it to PlayerPrefs: stars, points,
 * current and unlocked level, language and per-level trophies. Other code reaches the component
 * through the instance property. Awake loads the route for the current level through RouteLoader
 * and then reads the stored values. SavePrefs writes them back and runs from OnDisable.
 * GetStarCost and SwitchLights price light-system swaps in stars, and the two ConvertEnum
 * overloads translate between the LightManager and Lichtsystem light enums.
 */
using UnityEngine;

[System.Serializable]
public class GameState : MonoBehaviour {
	
	public static GameState mInst;
	
    public  int level = 1;
    public int unlockedLevel = 1;
    public int stars;
    public int starsCost;
    public int points;
    public RouteSectionContainer[] route;
    public int routeLength;
	/// <summary>
	/// LoadLevel replaces this with the loader's array, so the 256-slot array made in Awake lasts
	/// only until then.
	/// </summary>
	public int[] levelScoreRequirements;
    SystemLanguage userLanguage = SystemLanguage.Unknown;
	
    RouteLoader routeLoader;

    /// - Singleton design pattern
    public static GameState instance
    {
        get
        {
            // A GameState found in the scene is used as it is. Only one created here is marked
            // DontDestroyOnLoad.
            if (mInst == null)
            {
                // First we try to find an existing object in the scene.
                mInst = FindObjectOfType(typeof(GameState)) as GameState;

                // If none could be found we create a new one and make
                // sure it isn't destroyed when loading new scenes.
                if(mInst == null)
                {
					GameObject go = new GameObject("GameState");
					DontDestroyOnLoad(go);
	                mInst = go.AddComponent<GameState>();
                }
            }

            return mInst;
        }
    }

    private GameState() { }
			
    public SystemLanguage GetUserLanguage()
    {
        Debug.Log("GetUserLanguage :" +  userLanguage);
        // Resolution order is a stored language pref, then the device language if it is German or
        // English, else German. Example: a French device with no stored pref gets German. The
        // result is cached in userLanguage.
        if (userLanguage == SystemLanguage.Unknown) 
        {
            if (PlayerPrefs.HasKey("language"))
            {
                // The stored text must be a SystemLanguage name, as SavePrefs writes it, because
                // Enum.Parse throws on anything else.
                userLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString("language"));
            }
            else 
            {
                switch (Application.systemLanguage)
                {
                case SystemLanguage.German:
                    userLanguage =  SystemLanguage.German;
                    break;
                case SystemLanguage.English:
                    userLanguage = SystemLanguage.English;
                    break;
                default:
                    userLanguage = SystemLanguage.German;
                    break;
                }
            }
        }
        else 
        {
            Debug.Log("Allready have SystemLanguage : " + userLanguage);
        }
        return userLanguage;
    }

    public void SetUserLanguage(SystemLanguage newLanguage)
    {
        userLanguage = newLanguage;
    }

    private string output;

    public GUIStyle debugStyle;
    public bool debug = false;
    void Start()
    {
        debugStyle = new GUIStyle();
        debugStyle.normal.textColor = Color.red;
        Debug.Log("Trophies: " + PlayerPrefs.GetInt("trophies"));
    }

	void Awake () {
	    levelScoreRequirements = new int[256];
		routeLoader = new RouteLoader();
		// The route is built for the level value serialized on the component. The stored level
		// read further down does not trigger another load.
		LoadLevel(level);
        foreach (RouteSectionContainer routeSection in route)
        {
            routeSection.lightMode = LightManager.LightSystem.None;
        }

        // Each value is read only when its key exists. A fresh install therefore keeps the field
        // defaults, and the fallback arguments are never used.
        if (PlayerPrefs.HasKey("stars"))
        {
            stars = PlayerPrefs.GetInt("stars", 5);
        }

        if (PlayerPrefs.HasKey("points"))
        {
            points = PlayerPrefs.GetInt("points", 0);
        }

        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level", 1);
        }
        if (PlayerPrefs.HasKey("unlockedLevel"))
        {
            unlockedLevel = PlayerPrefs.GetInt("unlockedLevel", level);
        }
        // With no points, stars go back to 5, overriding any stored stars.
        if (points <= 0)
        {
            stars = 5;
        }
	}

    /// <summary>
    /// Unlike Awake, this resets missing keys to stars 0, points 0, level 1 and unlockedLevel 1. It
    /// leaves the route, language and trophies as they are.
    /// </summary>
    public void Refresh()
    {
        if (PlayerPrefs.HasKey("stars"))
        {
            stars = PlayerPrefs.GetInt("stars", 20);
        }
        else {
            stars = 0;
        }

        if (PlayerPrefs.HasKey("points"))
        {
            points = PlayerPrefs.GetInt("points", 0);
        }
        else {
            points = 0;
        }

        if (PlayerPrefs.HasKey("level"))
        {
            level = PlayerPrefs.GetInt("level", 1);
        }
        else {
            level = 1;
        }
        if (PlayerPrefs.HasKey("unlockedLevel"))
        {
            unlockedLevel = PlayerPrefs.GetInt("unlockedLevel");
        }
        else {
            unlockedLevel = 1;
        }
    }

	void Update () {
        output = string.Empty;
        output += "Stars: " + stars + "\n";
        output += "Stored: " + PlayerPrefs.GetInt("stars", -1) + "\n";
        output += "Points: " + points + "\n";
        output += "Stored: " + PlayerPrefs.GetInt("points", -1) + "\n";
	}

    public void LoadLevel()
    {
        LoadLevel(level);
    }

    /// <summary>
    /// Replaces route, routeLength and levelScoreRequirements together from LevelData.xml. The
    /// level field itself is not changed.
    /// </summary>
    public void LoadLevel(int newLevel)
    {
        Debug.Log("GameState: LoadLevel "+newLevel);
        routeLoader.LoadXMLFile("LevelData.xml", newLevel);
        route = routeLoader.GetRoute();
        routeLength = routeLoader.GetRouteLength();

		levelScoreRequirements = routeLoader.GetScoreRequirements();
	}

    void OnDisable()
    {
        SavePrefs();
    }

    public void SavePrefs()
    {
        PlayerPrefs.SetInt("stars", stars);
        PlayerPrefs.SetInt("points", points);
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.SetInt("unlockedLevel", unlockedLevel);
        // Going through GetUserLanguage resolves an unset language first, so a concrete name is
        // always stored.
        PlayerPrefs.SetString("language", GetUserLanguage().ToString());
        // This is the only Save call in this class; AddPoints, AddStars and SetTrophy only set
        // keys.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Inspector context-menu action. DeleteAll also wipes the trophies and language keys.
    /// </summary>
    [ContextMenu("Clear SaveData")]
    void ClearSaveData()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Prices rise from Halogen 0 to vHDG 5. None and any unlisted value cost 0.
    /// </summary>
    public int GetStarCost(LightManager.LightSystem thisLight)
    {
        int starCost;
        switch (thisLight)
        {
            case LightManager.LightSystem.Halogen: starCost = 0;
                break;
            case LightManager.LightSystem.TurnLight: starCost = 1;
                break;
            case LightManager.LightSystem.CurveLight: starCost = 2;
                break;
            case LightManager.LightSystem.AFS:  starCost = 3;
                break;
            case LightManager.LightSystem.aHDG :  starCost = 4;
                break;
            case LightManager.LightSystem.vHDG:  starCost = 5;
                break;
            default: starCost = 0; 
                break;
        }
        return starCost;
    }

    /// <summary>
    /// Only checks whether the player can afford the swap and spends nothing; the old light's cost
    /// counts as a refund. Example: with 2 stars, CurveLight (2) to AFS (3) gives 2 + 2 - 3 = 1, so
    /// true, while CurveLight to vHDG (5) gives -1, so false.
    /// </summary>
    public bool SwitchLights(LightManager.LightSystem oldLight, LightManager.LightSystem newLight)
    {
        Debug.Log("OLD "+GetStarCost(oldLight)+oldLight.ToString());
        Debug.Log("NEW " + GetStarCost(newLight) + newLight.ToString());

        if (stars + GetStarCost(oldLight) - GetStarCost(newLight) >= 0)
        {
                return true;
        }
        return false;
    }

    /// <summary>
    /// Values without a case, such as none, become None. The overload below does the reverse
    /// mapping.
    /// </summary>
    public LightManager.LightSystem ConvertEnum(Lichtsystem.lichtsysteme thisenum)
    {
        LightManager.LightSystem newEnum;
        switch (thisenum)
        {
            case Lichtsystem.lichtsysteme.Kurvenlicht: newEnum = LightManager.LightSystem.CurveLight;
                break;
            case Lichtsystem.lichtsysteme.Abbiegelicht: newEnum = LightManager.LightSystem.TurnLight;
                break;
            case Lichtsystem.lichtsysteme.Halogen: newEnum = LightManager.LightSystem.Halogen;
                break;
            case Lichtsystem.lichtsysteme.AFS: newEnum = LightManager.LightSystem.AFS;
                break;
            case Lichtsystem.lichtsysteme.AHDG: newEnum = LightManager.LightSystem.aHDG;
                break;
            case Lichtsystem.lichtsysteme.VHDG: newEnum = LightManager.LightSystem.vHDG;
                break;
            default: newEnum = LightManager.LightSystem.None;
                break;
        }
        return newEnum;
    }

    public Lichtsystem.lichtsysteme ConvertEnum(LightManager.LightSystem thisenum)
    {
        Lichtsystem.lichtsysteme newEnum;
        switch (thisenum)
        {
            case LightManager.LightSystem.CurveLight: newEnum = Lichtsystem.lichtsysteme.Kurvenlicht;
                break;
            case LightManager.LightSystem.TurnLight: newEnum = Lichtsystem.lichtsysteme.Abbiegelicht;
                break;
            case LightManager.LightSystem.Halogen: newEnum = Lichtsystem.lichtsysteme.Halogen;
                break;
            case LightManager.LightSystem.AFS: newEnum = Lichtsystem.lichtsysteme.AFS;
                break;
            case LightManager.LightSystem.aHDG: newEnum = Lichtsystem.lichtsysteme.AHDG;
                break;
            case LightManager.LightSystem.vHDG: newEnum = Lichtsystem.lichtsysteme.VHDG;
                break;
            default: newEnum = Lichtsystem.lichtsysteme.none;
                break;
        }
        return newEnum;
    }

    public void AddPoints(int value)
    {
        points += value;
        // Writes through to PlayerPrefs only if the key already exists; otherwise the next
        // SavePrefs stores it. AddStars follows the same rule.
        if (PlayerPrefs.HasKey("points"))
        {
            PlayerPrefs.SetInt("points", points);
        }
    }

    public void AddStars(int value)
    {
        stars += value;
        if (PlayerPrefs.HasKey("stars"))
        {
            PlayerPrefs.SetInt("stars", stars);
        }
    }

    public int GetTrophy()
    {
        Debug.LogWarning("GameState: Assuming level "+level+" when getting trophy");
        return GetTrophy(level);
    }

    public int GetTrophy(int level)
    {
        int trophy = 0;
        // trophies stored from least significant to most significant beginning with level1

        int trophies = 0;
        if (PlayerPrefs.HasKey("trophies")) {
            trophies = PlayerPrefs.GetInt("trophies");
        }

        // Level 1 uses bits 0 and 1. Example: level 3 shifts by 4, so trophies 48 (binary 110000)
        // gives (48 >> 4) & 3 = 3. A missing key reads 0 for every level, and only levels 1 to 16
        // fit in the int.
        trophy = trophies >> ((level - 1) * 2) & 0x03;  // 2 bits per level

        Debug.Log("Get Trophy " + trophy + " Level " + level + " Trophies " + trophies + ")");

        return trophy;
    }

    public void SetTrophy(int trophy)
    {
        Debug.LogWarning("GameState: Assuming level " + level + " when setting trophy");
        SetTrophy(level, trophy);
    }

    public void SetTrophy(int level, int trophy)
    {
        int trophies = 0;
        if (PlayerPrefs.HasKey("trophies"))
        {
            trophies = PlayerPrefs.GetInt("trophies");
        }

        // Clears this level's two bits, then ORs in the new value. trophy must be 0 to 3, or it
        // spills into the next level's bits. Example: level 2, trophies 11 (binary 1011), trophy
        // 1: clearing gives 0011, and OR 0100 gives 0111, which is 7.
        trophies = (trophies & ~(0x03 << ((level - 1) * 2))) | (trophy << ((level - 1) * 2));

        PlayerPrefs.SetInt("trophies", trophies);

        Debug.Log("Set Trophies " + trophies + " Level " + level);
    }
}
