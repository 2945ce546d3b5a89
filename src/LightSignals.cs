/*
 * Colors a car's brake and indicator materials each frame from the ICarSignalsInfo supplied by the
 * LightManager on the same object. Start caches the signal source and the three materials by
 * index. Update lights the brake while braking and blinks each active indicator.
 */
using UnityEngine;

public class LightSignals : MonoBehaviour {
    
    public Renderer lightRenderer;
    public int brakeLightIndex;
    public int indicatorLLightIndex;
    public int indicatorRLightIndex;
    public Color indicatorColor;
    public Color inactiveColor;
    public Color brakeColor;
	
    Material brakeLightMaterial;
    Material indicatorLLightMaterial;
    Material indicatorRLightMaterial;

	float flashBase;

    private ICarSignalsInfo carSignalsInfo;

	// Use this for initialization
	void Start () {
        LightManager lightManager = GetComponent<LightManager>();
        carSignalsInfo = lightManager.GetCarSignalsInfo();

        brakeLightMaterial = lightRenderer.materials[brakeLightIndex];
        indicatorLLightMaterial = lightRenderer.materials[indicatorLLightIndex];
        indicatorRLightMaterial = lightRenderer.materials[indicatorRLightIndex];
	}
	
	// Update is called once per frame
	void Update () {
        brakeLightMaterial.color = carSignalsInfo.GetBrake() ? brakeColor : inactiveColor;
        // An indicator is lit for the first half of every second. Example: 3.2 s since level load
        // gives 0.2, under 0.5, so lit; 3.7 s gives 0.7, so dark. flashBase shifts that phase.
        bool flashBrightness = ((Time.timeSinceLevelLoad - flashBase) % 1) < 0.5f;
        indicatorLLightMaterial.color = carSignalsInfo.GetIndicatorL() && flashBrightness ? indicatorColor : inactiveColor;
        indicatorRLightMaterial.color = carSignalsInfo.GetIndicatorR() && flashBrightness ? indicatorColor : inactiveColor;
	}
}
