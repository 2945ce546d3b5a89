/*
 * Runs the demo scene to check the orbiting camera, the scenery that scrolls past the car, the
 * fog, the turn light, the headlight flare for each camera, and ScaledLensFlare's brightness at
 * its nearest distance.
 */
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
		World.Run(0.5f);
		Camerator camerator = World.Find<Camerator>("Camerator");
		float azimuth = camerator.AzimuthAngle;
		// A drag across the middle leaves the azimuth as it was, while one along the top left
		// corner turns it.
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
		World.Run(0.5f);
		Renderer road = World.Find<Renderer>("Road");
		float offset = road.material.mainTextureOffset.y;
		World.Run(1);
		Assert.NotEqual(offset, road.material.mainTextureOffset.y);
		Transform tree = GameObject.Find("Tree").transform;
		float z = tree.position.z;
		World.Run(0.5f);
		Assert.NotEqual(z, tree.position.z);
		// Exactly ten trees stand in the scene while they move.
		Assert.Equal(10, System.Array.FindAll(Object.FindSceneObjectsOfType(typeof(Transform)), t => t.name == "Tree").Length);

		// The fog planes stand stretched at the ground's far side and move with the camera.
		Transform fogFront = GameObject.Find("Fog").transform.GetChild(0);
		Vector3 fogPlaced = fogFront.position;
		Assert.True(fogFront.gameObject.active && fogFront.localScale.z > 1 && fogPlaced.z > 100);
		World.Do("press Button Cam 1");
		World.Run(1.5f);
		Assert.NotEqual(fogPlaced, fogFront.position);

		// The turn light is switched on and the slider set to half before the blinking is sampled.
		World.Do("press Button turn light");
		World.Run(0.5f);
		World.Do("slider Slider 0.5");
		World.Run(3);
		Material left = World.Find<Renderer>("Car").materials[1];
		bool lit = false;
		// The blinker is sampled over 30 single frames, so at least one frame lands in its orange
		// phase on material 1.
		for (int i = 0; i < 30; i++)
		{
			World.Run(World.Frame);
			lit |= left.color == new Color(1, 0.6f, 0);
		}
		Assert.True(lit);

		World.Do("press Button aHDG");
		World.Run(0.5f);
		LensFlare flare = World.Find<LensFlare>("Headlight Flare");
		World.Do("press Button Info");
		World.Run(1.5f);
		Assert.True(flare.enabled);
		// The flare shows from camera 1 with the info open and is off from camera 0.
		World.Do("press Button Cam 0");
		World.Run(1.5f);
		Assert.False(flare.enabled);

		// A scaled flare at its least distance shows its least brightness.
		GameObject source = new GameObject("Source");
		source.AddComponent<LensFlare>();
		ScaledLensFlare scaled = source.AddComponent<ScaledLensFlare>();
		scaled.Cam = new GameObject("Eye").transform;
		scaled.MinDist = 30;
		scaled.MaxDist = 100;
		scaled.MinBrightness = 0.2f;
		scaled.MaxBrightness = 1;
		source.transform.position = new Vector3(0, 0, 30);
		World.Run(World.Frame);
		Assert.Equal(0.2f, source.GetComponent<LensFlare>().brightness, 3);
	}
}
