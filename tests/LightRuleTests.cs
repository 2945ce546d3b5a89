/*
 * Checks how the two headlight sequences turn a distance into a step index, giving -1 beyond the
 * far distance or when the set of cars is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LightRuleTests
{
	[Fact]
	public void TheCutOffStepGrowsAsTheCarComesNearer()
	{
		AHDGSequenceData data = new AHDGSequenceData() { FarDistance = 200, NearDistance = 20 };
		HashSet<GameObject> none = new HashSet<GameObject>();
		HashSet<GameObject> one = new HashSet<GameObject>() { null };
		Assert.Equal(-1, data.GetIndexByDistance(201, 10, one));
		Assert.Equal(-1, data.GetIndexByDistance(100, 10, none));
		Assert.Equal(0, data.GetIndexByDistance(200, 10, one));
		// 110 lies halfway between 200 and 20, so it lands on step 5 of 10; at 20 or nearer the
		// index stays on the last step, 9.
		Assert.Equal(5, data.GetIndexByDistance(110, 10, one));
		Assert.Equal(9, data.GetIndexByDistance(20, 10, one));
		Assert.Equal(9, data.GetIndexByDistance(5, 10, one));
	}

	[Fact]
	public void TheGlareFreeStepIsTheFirstWhoseNextDistanceIsNearer()
	{
		VHDGSequenceData data = new VHDGSequenceData() { FarDistance = 300, DistanceSequence = new float[] { 300, 180, 90, 30 } };
		HashSet<GameObject> one = new HashSet<GameObject>() { null };
		Assert.Equal(-1, data.GetIndexByDistance(301, one));
		Assert.Equal(-1, data.GetIndexByDistance(100, new HashSet<GameObject>()));
		Assert.Equal(0, data.GetIndexByDistance(250, one));
		// At 100 the distance after step 0 is 180, not nearer, but the one after step 1 is 90, so
		// step 1 is chosen; at 10 none is nearer, so the last step, 3, holds.
		Assert.Equal(1, data.GetIndexByDistance(100, one));
		Assert.Equal(3, data.GetIndexByDistance(10, one));
	}
}
