/*
 * Reports three on/off states: left indicator, right indicator and brake.
 */
using UnityEngine;

public interface ICarSignalsInfo
{
	bool GetIndicatorL();
	bool GetIndicatorR();
	bool GetBrake();
}
