/*
 * Serializable data pairing a prefab with its next transform and weighting.
 */
using UnityEngine;
using System;

[Serializable]
public class RoadContainer
{
	public GameObject	prefab;
	public Transform	nextTransform;
	public int			frequency;
	public int			reverseDirection;
}
