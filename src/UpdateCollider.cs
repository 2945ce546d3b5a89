/*
 * Keeps this object's BoxCollider matched to a target transform, including in edit mode. Start
 * falls back to a child named Background and caches the collider. Each Update sizes the collider
 * from the target's local scale times sizeoffset and places its center at the target's local
 * position. For a sliced sprite, Update then shifts the center by half the size away from the
 * pivot edge and adds depth on z.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Helper/Collider Updater")]
public class UpdateCollider : MonoBehaviour {


	public Transform targetTransform;
	
	private BoxCollider cachedCollider;
		
	public float depth;
	
	public Vector2 sizeoffset  = new Vector2(1,1);

	// Use this for initialization
	void Start () {

		if (targetTransform == null) {
			targetTransform = transform.FindChild ("Background");
		}
		
		if (GetComponent<BoxCollider>() != null)
			cachedCollider = GetComponent<BoxCollider>();
	
	}
	
	// Update is called once per frame
	void Update () {
		
	if (targetTransform != null) {
			// The z size uses the raw scale without sizeoffset; sizeoffset (1.2, 1) on a 100 by 40
			// target gives 120 by 40.
			cachedCollider.size = new Vector3(sizeoffset.x*targetTransform.localScale.x,sizeoffset.y*targetTransform.localScale.y, targetTransform.localScale.z);
		// The target's position is its pivot point, so the center is corrected below.
		cachedCollider.center = targetTransform.localPosition;
			
			// Without a sliced sprite, the depth offset is never added.
			if (targetTransform.GetComponent<UISlicedSprite>() != null) {
			switch (targetTransform.GetComponent<UISlicedSprite>().pivot) {
			
			case UIWidget.Pivot.Bottom:
				// With a bottom pivot the sprite extends upward, so a height of 40 raises the
				// center by 20.
				cachedCollider.center += new Vector3(0,sizeoffset.y*targetTransform.localScale.y/2,depth);
				break;
			case UIWidget.Pivot.BottomLeft:
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/2,sizeoffset.y*targetTransform.localScale.y/2,depth);
				break;
			case UIWidget.Pivot.BottomRight:
				// A right pivot means the sprite extends left, so x moves by minus half the width.
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/-2,sizeoffset.y*targetTransform.localScale.y/2,depth);
				break;
						
			case UIWidget.Pivot.Top:
				cachedCollider.center += new Vector3(0,sizeoffset.y*targetTransform.localScale.y/-2,depth);
				break;
			case UIWidget.Pivot.TopLeft:
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/2,sizeoffset.y*targetTransform.localScale.y/-2	,depth);
				break;
			case UIWidget.Pivot.TopRight:
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/-2,sizeoffset.y*targetTransform.localScale.y/-2	,depth);
				break;
			case UIWidget.Pivot.Left:
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/2,0,depth);
				break;
			case UIWidget.Pivot.Right:
				cachedCollider.center += new Vector3(sizeoffset.x*targetTransform.localScale.x/-2,0,depth);
				break;
			case UIWidget.Pivot.Center:
				cachedCollider.center += new Vector3(0,0,depth);
				break;			
			}
			}
		
		
	}
	
	}
}
