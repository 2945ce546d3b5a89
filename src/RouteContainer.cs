/*
 * Plain data for a route section: light mode, road type and, in RouteSectionContainer, a
 * difficulty.
 */
using UnityEngine;
using System;

public class RouteContainer
{
	
	public LightManager.LightSystem lightMode;
	public RoadBuilder.RoadType roadType;
}




[Serializable]
public class RouteSectionContainer
{
	
	
	/// <summary>
	/// These defaults hold for any field the loader leaves unset.
	/// </summary>
	public LightManager.LightSystem lightMode = LightManager.LightSystem.None;
	public RoadBuilder.RoadType roadType = RoadBuilder.RoadType.City;
	public int difficulty;
}
