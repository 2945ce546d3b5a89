/*
 * Deactivates the scroll bar's children right after the component is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(UIScrollBar))]
public class ScrollbarHelper : MonoBehaviour
{
		void OnDisable ()
		{
				Invoke ("Disable", 0.0000001f);
		}

		void Disable ()
		{
				NGUITools.SetActiveChildren (gameObject, false);
		}
}
