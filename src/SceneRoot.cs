/*
 * Loads scenes additively one at a time. Each name gets a language prefix, and the screen blanker
 * fades in before the load and out after it. While a load runs, one further request waits. Each
 * loaded scene's SceneRoot, on Awake, asks the SceneLoaders through Inform whether it is the scene
 * being loaded. The matching loader destroys the previous sub-scene, parents the new root under
 * itself, raises LoadingCompleted and fades out. The order is LoadScene, then the fade, then
 * LoadSceneAsync, then the new root's Awake with Inform and SetupSubScene; Update then clears the
 * operation and starts any waiting request.
 */
using UnityEngine;
using System.Collections;

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Non-null while a load runs; its presence makes LoadScene store a request instead of starting
    /// it.
    /// </summary>
    private AsyncOperation asyncOp;
    private string loadingSceneName;
    /// <summary>
    /// Holds only the latest request made during a load; earlier ones are overwritten.
    /// </summary>
    private string waitingSceneName;
    private SceneRoot currentSubScene;
    private GameObject screenblanker;
    private string tweenWaitingName;
	/// <summary>
	/// The first LoadScene call triggers GameCenter authentication once.
	/// </summary>
	private bool startup = true;

	public LightManager.LightSystem targetView = LightManager.LightSystem.None;

    public delegate void LoadingStartedHandler();
    public event LoadingStartedHandler LoadingStarted;

    public delegate void LoadingProgressChangedHandler(float progress);
    public event LoadingProgressChangedHandler LoadingProgressChanged;

    public delegate void LoadingCompletedHandler();
    public event LoadingCompletedHandler LoadingCompleted;

    public bool IsLoading { get; private set; }
    public string CurrentSceneName
    {
        get
        {
            // This is the root GameObject's name, which Inform matches against the loading scene
            // name.
            return this.currentSubScene == null ? string.Empty : this.currentSubScene.name;
        }
    }

    void Start()
    {
        this.screenblanker = GameObject.Find("Screenblanker");
    }

    void Update()
    {
        if (asyncOp != null)
        {
            if (LoadingProgressChanged != null)
            {
                LoadingProgressChanged(asyncOp.progress);
            }
            // The loading state is cleared before LoadScene runs, so the waiting request starts
            // instead of being queued again.
            if (asyncOp.isDone)
            {
                this.asyncOp = null;
                this.loadingSceneName = null;

                if (waitingSceneName != null)
                {
                    LoadScene(waitingSceneName);
                    waitingSceneName = null;
                }
                else
                {

                }
            }
        }
    }

    public virtual void LoadScene(string name)
    {
		// German keeps the bare name. Chinese tries "cn_" and all other languages "en_", keeping
		// the bare name when the prefixed scene cannot be streamed; "StartScreen" in English
		// becomes "en_StartScreen" if that exists.
		switch (LanguageManager.instance.currentLanguage) {
		case SystemLanguage.German:
			break;
		case SystemLanguage.Chinese:
			if(Application.CanStreamedLevelBeLoaded("cn_"+name))
			{
				name = "cn_"+name;
			}
			else
			{
				Debug.LogWarning("Could not load cn_"+name);
			}
			break;
		default:
			if(Application.CanStreamedLevelBeLoaded("en_"+name))
			{
				name = "en_"+name;
			}
			else
			{
				Debug.LogWarning("Could not load en_"+name);
			}
			break;
		}
		Debug.Log("current language " + LanguageManager.instance.currentLanguage);
		Debug.Log("attempting to load scene " + name);

		if(Application.CanStreamedLevelBeLoaded(name))
		{
		}
		else
		{
			Debug.Log("Level does not exist");
		}
        if (CurrentSceneName == name)
        {
        }
        if (asyncOp != null)
        {
            // A request for the scene being loaded is served by that load.
            waitingSceneName = name == loadingSceneName ? null : name;
            return;
        }

        // Shows the indicator for the load; SetupSubScene hides its children again.
        GameObject go = GameObject.Find("Loading Indicator");
        if (null != go)
        {
            go.SetActiveRecursively(true);
        }

        if (this.screenblanker != null)
        {
            // The load starts once the blanker has faded in. TweenAlpha's finish callback receives
            // only the tweener, so the name is kept here for OnBlankerFadedIn. A request while
            // this loader's fade-in runs changes only the name and does not restart the fade.
            tweenWaitingName = name;
            TweenAlpha ta = this.screenblanker.GetComponent<TweenAlpha>();
            if (ta == null || !ta.enabled || ta.onFinished != OnBlankerFadedIn)
            {
                ta = TweenAlpha.Begin(this.screenblanker, 0.2f, 1);
                ta.onFinished = OnBlankerFadedIn;
            }
        }

		if(startup)
		{
			startup = false;
			GameCenter.GetInstance().Auth();
		}
        // Without a blanker there is no fade to wait for, so loading starts at once.
        if (this.screenblanker == null)
        {
            StartCoroutine(LoadSceneAsync(name));
        }
    }

    private void OnBlankerFadedIn(UITweener tween)
    {
        StartCoroutine(LoadSceneAsync(tweenWaitingName));
    }

    /// <summary>
    /// loadingSceneName is set before the load begins so that the new scene's SceneRoot.Awake can
    /// match it in Inform.
    /// </summary>
    IEnumerator LoadSceneAsync(string name)
    {
        if (LoadingStarted != null)
        {
            Debug.Log("SceneLoader: send \"" + name + "\" loading started event");
            LoadingStarted();
        }

        this.IsLoading = true;
        Debug.LogWarning(name);
        this.loadingSceneName = name;
        asyncOp = Application.LoadLevelAdditiveAsync(name);
        yield return asyncOp;
    }

    /// <summary>
    /// An exact comparison of the root's name with the scene being loaded; a true result means this
    /// loader has taken the root.
    /// </summary>
    public bool Inform(SceneRoot subroot)
    {
        Debug.Log("SceneLoader: comparing scene names \"" + subroot.name + "\" vs. \"" + loadingSceneName + "\"");
        if (subroot.name == loadingSceneName)
        {
            SetupSubScene(subroot);
            Debug.Log("signalling \"" + this.loadingSceneName + "\" to start");
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The old sub-scene is destroyed before the new root is adopted, and IsLoading is cleared
    /// last.
    /// </summary>
    public virtual void SetupSubScene(SceneRoot subroot)
    {
        if (this.currentSubScene != null)
        {
            Debug.Log("SceneLoader: destroy subscene");
            this.currentSubScene.Destroy();
        }
        this.currentSubScene = subroot;
        subroot.transform.parent = this.transform;
        if (LoadingCompleted != null)
        {
            Debug.Log("SceneLoader: send loading complete event");
            LoadingCompleted();
        }
        if (this.screenblanker != null)
        {
            TweenAlpha.Begin(this.screenblanker, 0.2f, 0f);
        }
        // Hides the indicator's children while leaving the indicator itself active for the next
        // load.
        GameObject go = GameObject.Find("Loading Indicator");
        if (null != go)
        {
            go.SetActiveRecursively(false);
            go.active = true;
        }

        this.IsLoading = false;
        
    }
}
public class SceneRoot : MonoBehaviour
{
    public bool UseSceneRenderSettings;
    public SceneSpecificRenderSettings SceneRenderSettings;
    private SceneLoader sceneLoader;
    public float creationtime;

    [System.Serializable]
    public class SceneSpecificRenderSettings
    {
        public bool FogEnabled;
        public Color FogColor;
        public FogMode FogMode;
        public float FogDensity;
        public float LinearFogStart;
        public float LinearFogEnd;
        public Color AmbientLight;

        public void Apply()
        {
            RenderSettings.fog = FogEnabled;
            RenderSettings.fogColor = FogColor;
            RenderSettings.fogMode = FogMode;
            RenderSettings.fogDensity = FogDensity;
            RenderSettings.fogStartDistance = LinearFogStart;
            RenderSettings.fogEndDistance = LinearFogEnd;
            RenderSettings.ambientLight = AmbientLight;
        }
    }
    void Awake()
    {
        creationtime = Time.timeSinceLevelLoad;
        // Stops at the first loader that claims this root; with none, sceneLoader stays null.
        Object[] sceneLoaders = FindSceneObjectsOfType(typeof(SceneLoader));
        this.sceneLoader = null;
        foreach (SceneLoader loader in sceneLoaders)
        {
            Debug.Log("SceneRoot: scanning sceneLoaders \"" + loader.name + "\"");
            if (loader.Inform(this))
            {
                this.sceneLoader = loader;
                break;
            }
        }
        // Render settings apply whether or not a loader claimed the root.
        if (this.UseSceneRenderSettings)
        {
            this.SceneRenderSettings.Apply();
        }

        if (this.sceneLoader == null)
        {
            Debug.LogWarning("SceneRoot added without SceneLoader");
        }
    }

    /// <summary>
    /// Works only if a loader claimed this root in Awake; otherwise it logs a warning and does
    /// nothing.
    /// </summary>
    public void LetLoadScene(string name)
    {
        if (this.sceneLoader == null)
        {
            Debug.LogWarning(string.Format("Cannot load scene \"{0}\": SceneRoot has no SceneLoader", name));
            return;
        }

        this.sceneLoader.LoadScene(name);
    }

	/// <summary>
	/// Ignored when no loader claimed this root.
	/// </summary>
	public void SetTargetView(LightManager.LightSystem targetView)
	{
		if(this.sceneLoader != null)
		{
			this.sceneLoader.targetView = targetView;
		}
	}
	
    /// <summary>
    /// DestroyImmediate removes the old root at once, before SetupSubScene parents the new one.
    /// </summary>
    public virtual void Destroy()
    {
        GameObject.DestroyImmediate(this.gameObject);
    }
}
