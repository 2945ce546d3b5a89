using UnityEngine;
public class ScaledLensFlare : MonoBehaviour {
	
	public float MaxDist;
	public float MaxBrightness;
	public float MinDist ;
	public float MinBrightness;
	public Transform Cam;
	public float Exp = 1f;

	private float factor = 1;
	
	private LensFlare lensFlare;
	
	void Awake(){
		lensFlare = GetComponent<LensFlare>();
	}
	
	void Update () {
		if (Cam == null)
			Cam = Camera.mainCamera.transform;

		float dist = Vector3.Distance(Cam.position,transform.position);
		float towardness = Vector3.Dot(Cam.forward, (transform.position-Cam.position).normalized);
		float lightness = Vector3.Dot(Cam.forward, transform.forward);
		// Shown only within MaxDist, with the source in front of the camera and its forward axis
		// turned toward the camera.
		lensFlare.enabled = dist < MaxDist && towardness > 0 && lightness < 0;
		// Distance past MinDist scales against the span MaxDist-MinDist, so at MinDist=0, MaxDist=10,
		// dist=5, Exp=1 brightness is halfway; nearer than MinDist it is MinBrightness; towardness
		// dims it off-axis.
		lensFlare.brightness = (MinBrightness + (MaxBrightness-MinBrightness)*Mathf.Pow (Mathf.Max(dist-MinDist, 0)/(MaxDist-MinDist), Exp)) * towardness * factor ;
	}

	/// <summary>
	/// Triples brightness while on.
	/// </summary>
	public void Flash(bool on){
		if (on)
			factor = 3f;
		else
			factor = 1f;
	}
}
