/*
 * Resizes three NGUI clip panels so each fills the gap between two neighbouring markers: left
 * bound, Halogen/Xenon slider, Xenon/LED slider, right bound. ExecuteInEditMode lets the layout
 * follow the sliders in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LichtVergleich : MonoBehaviour {

	public UIPanel panelHalogen;
	public UIPanel panelXenon;
	public UIPanel panelLED;

	public GameObject sliderHalogenXenon;
	public GameObject sliderXenonLED;
	public GameObject BegrenzungLinks;
	public GameObject BegrenzungRechts;

	public float panelsSizeY = 0f;
	public float panelsPostionY = 0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	[ContextMenu(" Run Update")]
	void Update () {

		///draw panel halogen
		Vector2 SizePanelHalogen = new Vector2(Vector3.Distance(BegrenzungLinks.transform.localPosition,sliderHalogenXenon.transform.localPosition) , panelsSizeY);
		// clipRange is centre x, centre y, width, height. Width is the full 3D distance between
		// the markers' local positions, and the centre sits half that width right of the left
		// marker. Example: left bound at x -300 and slider at x -100 on the same y and z give
		// width 200 and centre -200.
		panelHalogen.clipRange = new Vector4(BegrenzungLinks.transform.localPosition.x + SizePanelHalogen.x/2, panelsPostionY , SizePanelHalogen.x , panelsSizeY);

		///draw panel xenon
		Vector2 SizePanelXenon = new Vector2(Vector3.Distance(sliderHalogenXenon.transform.localPosition,sliderXenonLED.transform.localPosition) , panelsSizeY);
		// The Xenon panel starts at the first slider, so moving that slider shifts the Halogen and
		// Xenon panels together.
		panelXenon.clipRange = new Vector4(sliderHalogenXenon.transform.localPosition.x + SizePanelXenon.x/2, panelsPostionY , SizePanelXenon.x , panelsSizeY);

		///draw panel LED
		Vector2 SizePanelLED = new Vector2(Vector3.Distance(sliderXenonLED.transform.localPosition,BegrenzungRechts.transform.localPosition) , panelsSizeY);
		panelLED.clipRange = new Vector4(sliderXenonLED.transform.localPosition.x + SizePanelLED.x/2, panelsPostionY , SizePanelLED.x , panelsSizeY);
	}
}
