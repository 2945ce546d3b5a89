/*
 * Defines three click handlers, an info click, a float slider callback and an info-active query.
 */
using UnityEngine;

public interface IDemo
{
	void OnCam0ButtonClick();
	void OnCam1ButtonClick();
	void OnLightButtonClick();
	void OnInfoButtonClick();
	void OnSliderChanged(float f);
	bool IsInfoActive();
}
