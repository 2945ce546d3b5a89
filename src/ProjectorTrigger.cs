/*
 * Moves colliders entering this trigger from the TopLightPotentiallyLit layer to TopLightLit, and
 * moves them back on exit; objects on other layers are left alone.
 */
using UnityEngine;

public class ProjectorTrigger : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("TopLightPotentiallyLit"))
		{
			other.gameObject.layer = LayerMask.NameToLayer("TopLightLit");
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("TopLightLit"))
		{
			other.gameObject.layer = LayerMask.NameToLayer("TopLightPotentiallyLit");
		}
	}
}
