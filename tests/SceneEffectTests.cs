using UnityEngine;
using Xunit;

public class SceneEffectTests
{
	[Fact]
	public void TheCameraOrbitsByMouseExceptOverTheGui()
	{
		World.Start();
		World.Do("scene Demo GUI");
		World.Do("press Button AFS");
		Camerator camerator = World.Find<Camerator>("Camerator");
		float azimuth = camerator.AzimuthAngle;
		World.Do("drag 512 384 700 384");
		Assert.Equal(azimuth, camerator.AzimuthAngle, 3);
		World.Do("drag 20 20 200 20");
		Assert.NotEqual(azimuth, camerator.AzimuthAngle, 3);
	}

	[Fact]
	public void SceneryMovesWithTheCarAndEffectsFollowTheirSources()
	{
		World.Start();
		World.Do("scene Demo GUI");
		World.Do("press Button AFS");
		Renderer road = World.Find<Renderer>("Road");
		float offset = road.material.mainTextureOffset.y;
		World.Run(1);
		Assert.NotEqual(offset, road.material.mainTextureOffset.y);
		Transform tree = GameObject.Find("Tree").transform;
		float z = tree.position.z;
		World.Run(0.5f);
		Assert.NotEqual(z, tree.position.z);
		Assert.Equal(10, System.Array.FindAll(Object.FindSceneObjectsOfType(typeof(Transform)), t => t.name == "Tree").Length);

		World.Do("press Button turn light");
		World.Do("slider Slider 0.5");
		World.Run(3);
		Material left = World.Find<Renderer>("Car").materials[1];
		bool lit = false;
		for (int i = 0; i < 30; i++)
		{
			World.Run(World.Frame);
			lit |= left.color == new Color(1, 0.6f, 0);
		}
		Assert.True(lit);

		World.Do("press Button aHDG");
		LensFlare flare = World.Find<LensFlare>("Headlight Flare");
		World.Do("press Button Info");
		World.Run(1.5f);
		Assert.True(flare.enabled);
		World.Do("press Button Cam 0");
		World.Run(1.5f);
		Assert.False(flare.enabled);

		World.Do("scene StartScreen");
		Assert.Equal(new Vector3(200, 40, 1), World.Find<BoxCollider>("Button Sized").size);
		Assert.Equal(new Vector3(100, 20, 0), World.Find<BoxCollider>("Button Sized").center);
		Rect rect = World.Find<Camera>("Viewport Camera").rect;
		Assert.True(rect.width > 0 && rect.width < 1);
	}
}
