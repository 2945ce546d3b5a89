/*
 * Serializable record of a track stage: its type, curve and hill counts, and a validity flag.
 */
using UnityEngine;

using System;

[Serializable]
public class Stage
{
	public StageType stageType = StageType.none;
	public int curves;
	public int hills;
	public bool valid;
	
	
	public enum StageType{none, country, motorway, city}
}
