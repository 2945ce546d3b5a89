using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with its own prefs file, and runs frames in fixed steps.
/// </summary>
public static class World
{
	public const float Frame = 1f / 30f;

	public static void Start(string lang = "de_DE.UTF-8")
	{
		PlayerPrefs.FilePath = Path.GetTempFileName();
		Restart(lang);
	}

	// A new run of the program that finds the prefs the last one saved.
	public static void Restart(string lang = "de_DE.UTF-8")
	{
		System.Environment.SetEnvironmentVariable("LANG", lang);
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		Engine.Reset();
		Random.InitState(1);
		typeof(GameObjectPool).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Debug.output = null;
		Scenes.Register();
		Commands.Wait = Run;
		Engine.LoadNow("Main", false);
		Run(1f);
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame) Engine.Step(Frame);
	}

	public static void Do(string command)
	{
		Commands.Execute(command);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	// Runs until the condition holds, at most the given seconds.
	public static bool RunUntil(System.Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
		{
			if (condition()) return true;
			Engine.Step(Frame);
		}
		return condition();
	}

	public static string Text(string label)
	{
		return Find<UILabel>(label).text;
	}
}
