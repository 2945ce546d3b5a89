using UnityEngine;

/// <summary>
/// Resets the slider whenever SceneLoader reports a finished load.
/// </summary>
[RequireComponent(typeof(UISlider))]
public class SliderManager : MonoBehaviour
{
	public SceneLoader mySceneLoader;
	public GameObject LightButton;
	
	// Use this for initialization
	void Start ()
	{
	// The handler is added at Start and never removed.
	mySceneLoader.LoadingCompleted += new SceneLoader.LoadingCompletedHandler(LoadingCompletedHandler);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void LoadingCompletedHandler()
	{
		UISlider mySlider = this.GetComponent<UISlider>();
		
		if(mySceneLoader.CurrentSceneName == "Demo - curve light")
		{
			// The curve light demo starts with the slider at the middle; every other scene starts
			// at zero.
			mySlider.sliderValue = 0.5f; //for LightSourcePanel
		}
		else
		{
			mySlider.sliderValue = 0.0f; // for LightSourcePanel
		}
		
		if(LightButton != null)
		{
			LightButton.GetComponent<DemoButton>().LightStatus = true;
		}
	}
}
