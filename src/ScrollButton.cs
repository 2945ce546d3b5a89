/*
 * Nudges a draggable panel vertically by adding ScrollPower to its momentum on press or on
 * release.
 */
using UnityEngine;

public class ScrollButton : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

 	public UIDraggablePanel scrollPanel;
	
	public float ScrollPower;
	
    public Trigger trigger = Trigger.OnPress;

    void Start ()
	{
		if(scrollPanel == null)
		{
			Debug.LogError("The variable scrollPanel need to be assigned at " + gameObject.name);
		}
    }

    void OnPress (bool isPressed)
    {
		if (!enabled)
			return;
		
		// Only the OnPress and OnRelease triggers act, and the other trigger values never scroll.
		// The sign of ScrollPower sets the direction.
		if((isPressed && trigger == Trigger.OnPress ) || (!isPressed && trigger == Trigger.OnRelease) )
		{
			scrollPanel.RestrictWithinBounds(true);
			scrollPanel.currentMomentum +=  new Vector3(0, ScrollPower, 0);
		}
    }
}
