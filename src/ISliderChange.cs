/*
 * Defines a single method that receives a slider's float value.
 */
using UnityEngine;

public interface ISliderChange
{
	void OnSliderChanged(float f);
}
