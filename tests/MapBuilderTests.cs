/*
 * Drives the map builder scene by commands: light systems are dropped onto route sections and paid
 * for in stars, Go fills empty sections before the race starts, and More opens a system's demo
 * from a race or from the choice.
 */
using UnityEngine;
using Xunit;

public class MapBuilderTests
{
	[Fact]
	public void TheLightSystemOfEachSectionIsChosenBeforeTheRace()
	{
		World.Start();
		World.Do("scene MapBuilder");
		Assert.Equal("Stadt", World.Find<DragDropDestStrecke>("Strecke 1").roadTypeLabel.text);
		Assert.Equal("Landstraße", World.Find<DragDropDestStrecke>("Strecke 2").roadTypeLabel.text);
		World.Do("drop AFS onto Strecke 1");
		Assert.Equal("Adaptives Frontlichtsystem", World.Find<DragDropDestStrecke>("Strecke 1").lightTypeLabel.text);
		Assert.Equal("2", World.Text("Label Stars Left"));

		// The first press fills the empty second section with Halogen and opens its dialog; only
		// the second press starts the race.
		World.Do("press Button Go");
		Assert.Equal("Halogen", World.Find<DragDropDestStrecke>("Strecke 2").lightTypeLabel.text);
		Assert.Equal(LightManager.LightSystem.Halogen, GameState.instance.route[1].lightMode);
		Assert.NotNull(GameObject.Find("Dialog Halogen"));

		World.Do("press Button Go");
		Assert.True(World.RunUntil(() => GameObject.Find("Label Light System") != null && World.Text("Label Light System") == "Adaptives Frontlichtsystem", 12));
		Assert.Equal(LightManager.LightSystem.AFS, World.Find<LightManager>("MainCar").Mode);
	}

	[Fact]
	public void AChangeRefundsTheEarlierSystemAndADropBeyondTheStarsIsRefused()
	{
		World.Start();
		World.Do("scene MapBuilder");
		World.Do("drop AFS onto Strecke 1");
		World.Do("drop Kurvenlicht onto Strecke 1");
		// The label goes from 2 with AFS alone to 3, so the stars spent on AFS are refunded and
		// Kurvenlicht charges 2.
		Assert.Equal(2, GameState.instance.starsCost);
		Assert.Equal("3", World.Text("Label Stars Left"));

		// With 2 stars and a cost of 2 nothing is left, so the VHDG drop leaves the section empty
		// and the cost unchanged.
		GameState.instance.stars = 2;
		World.Do("drop VHDG onto Strecke 2");
		Assert.Equal(LightManager.LightSystem.None, GameState.instance.route[1].lightMode);
		Assert.Equal(string.Empty, World.Find<DragDropDestStrecke>("Strecke 2").lightTypeLabel.text);
		Assert.Equal(2, GameState.instance.starsCost);
	}

	[Fact]
	public void MoreOpensTheDemoOfTheSystemFromTheRaceAndFromTheChoice()
	{
		World.Start();
		GameState.instance.route[0].lightMode = LightManager.LightSystem.aHDG;
		World.Do("scene Game");
		World.Run(4);
		World.Do("press Button More");
		// Confirming the dialog from the race opens the demo of the section's system.
		World.Do("call Button More Confirm");
		World.Run(1);
		Assert.Equal("aHDG", World.Text("Label Level Name"));

		World.Do("scene MapBuilder");
		World.Do("press Kurvenlicht");
		World.Do("press Button More");
		World.Run(1);
		Assert.Equal("Kurvenlicht", World.Text("Label Level Name"));
	}
}
