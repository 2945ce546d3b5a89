/*
 * Turns global fog off only while this camera renders, then restores the saved setting.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFogDisabler : MonoBehaviour
{
	bool fogEnabled;

	void OnPreRender()
	{
		fogEnabled = RenderSettings.fog;
		RenderSettings.fog = false;
	}
	
	void OnPostRender()
	{
		RenderSettings.fog = fogEnabled;
	}
}
