/*
 * Runs the game without a window. It registers the code-built scenes, loads Main at once, and then
 * steps frames in real time. A background thread feeds console lines into a queue, and the main
 * loop takes them between frames, so commands and frames never run at the same time. When input
 * ends, the reader queues "quit", which leaves the loop and quits the engine.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Does Unity's part: loads "Main", steps frames in real time and plays the typed commands, one a
/// line (see the README).
/// </summary>
public static class Program
{
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double lastFrame;

	public static int Main(string[] args)
	{
		// The prefs file comes from PREFS_FILE, or "player.prefs" when that variable is unset.
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PREFS_FILE") ?? "player.prefs";
		Scenes.Register();
		Engine.LoadNow("Main", false);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) lines.Add(line);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		// One second of frames runs before any command is taken, so Main's scripts have started by
		// then.
		RunFor(1f);
		while (true)
		{
			string line;
			// A zero timeout keeps frames running while no line is waiting.
			if (!lines.TryTake(out line, 0))
			{
				Frame();
				continue;
			}
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.Out.WriteLine("> " + line);
			if (line == "quit") break;
			try
			{
				Commands.Execute(line);
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("error: " + e.Message);
			}
		}
		Engine.Quit();
		return 0;
	}

	// One frame of real time.
	public static void Frame()
	{
		double now = clock.Elapsed.TotalSeconds;
		// The step is capped at 0.1 s; a 0.25 s stall still gives one 0.1 s step. Under 1/60 s
		// since the last step, nothing runs except a 1 ms sleep, and lastFrame stays put, so steps
		// come at most about 60 times a second.
		float dt = (float)Math.Min(0.1, now - lastFrame);
		if (dt < 1f / 60f)
		{
			Thread.Sleep(1);
			return;
		}
		lastFrame = now;
		Engine.Step(dt);
	}

	public static void RunFor(float seconds)
	{
		double end = clock.Elapsed.TotalSeconds + seconds;
		while (clock.Elapsed.TotalSeconds < end) Frame();
	}
}
