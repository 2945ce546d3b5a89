/*
 * Checks text lookup by key: the system locale picks the language, an unknown key comes back with
 * a marker, and a language stored in player prefs wins over the locale.
 */
using Xunit;

public class LanguageTests
{
	[Fact]
	public void TextsFollowTheSystemLanguageWithAMarkerForMissingKeys()
	{
		World.Start("en_US.UTF-8");
		Assert.Equal("Off the road!", LanguageManager.instance.GetText("Fahrbahn verlassen!"));
		Assert.Equal("no Text found for input Unbekannt", LanguageManager.instance.GetText("Unbekannt"));
	}

	[Fact]
	public void AStoredLanguageWinsOverTheSystemOne()
	{
		World.Start("en_US.UTF-8");
		UnityEngine.PlayerPrefs.SetString("language", "Chinese");
		UnityEngine.PlayerPrefs.Save();
		// Restart keeps the saved prefs, so the stored Chinese wins over the English locale.
		World.Restart("en_US.UTF-8");
		Assert.Equal("驶出车道！", LanguageManager.instance.GetText("Fahrbahn verlassen!"));

		// Saved before any text was asked for, the language stored is the system's.
		UnityEngine.PlayerPrefs.DeleteAll();
		UnityEngine.Engine.Reset();
		GameState.instance.enabled = false;
		Assert.Equal("English", UnityEngine.PlayerPrefs.GetString("language"));
	}
}
