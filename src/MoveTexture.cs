/*
 * Scrolls the texture on every material of the renderer in step with the car's speed, so the
 * surface seems to slide past.
 */
using UnityEngine;

public class MoveTexture : MonoBehaviour {

    public GameObject CarMovementInfo;
    public float Factor = 1;
    private float d;
    private bool useFactor;
    private float factor;
    private ICarMovementInfo movementInfo;
	
	void Start(){
		
		movementInfo = CarMovementInfo.GetComponent(typeof(ICarMovementInfo)) as ICarMovementInfo;
		if( movementInfo == null ){
			Debug.LogWarning(string.Format("Cannot apply MoveTexture on \"{0}\": No ICarMovementInfo found",this.gameObject.name));
			return;
		}
	}
	
	void Update () {
		if( movementInfo == null )
			return;
		d += movementInfo.GetVelocityMagnitude()/3.6f*2f*Time.deltaTime;
		for( int i = 0; i < renderer.materials.Length; i++ ){
			if( useFactor )
				renderer.materials[i].mainTextureOffset = new Vector2(d*Factor*renderer.materials[i].mainTextureScale.y/renderer.bounds.size.z*factor,d*Factor*renderer.materials[i].mainTextureScale.y/renderer.bounds.size.z);
			else
				renderer.materials[i].mainTextureOffset = new Vector2(renderer.materials[i].mainTextureOffset.x,d*Factor*renderer.materials[i].mainTextureScale.y/renderer.bounds.size.z);
		}
	}
}
