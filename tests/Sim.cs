using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the example's scenes and commands, with simulated time.
static class Sim
{
	public static string prefs;
	static readonly string zone = Environment.GetEnvironmentVariable("TZ");

	// A fresh app on a new PlayerPrefs file (or on the given one), run until the room is open. A new
	// file starts the test's clock: at this local hour, else at the machine's.
	public static void Boot(string file = null, int hour = -1)
	{
		if (file == null) Hour(hour);
		prefs = file ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");
		Program.realTime = false;
		Program.Start(prefs);
		Run(1.5f);
	}

	// The game reads the machine's clock in the process's zone: moves that zone so the local hour is
	// this one (Etc/GMT-N is UTC+N), or back to the machine's with -1.
	static void Hour(int hour)
	{
		int k = (hour - DateTime.UtcNow.Hour + 36) % 24 - 12;
		Environment.SetEnvironmentVariable("TZ", hour < 0 ? zone : "Etc/GMT" + (k < 0 ? "+" : "-") + Math.Abs(k));
		TimeZoneInfo.ClearCachedData();
	}

	// A new game with the tutorial done.
	public static Cont Play(string name = "Alice", int hour = -1)
	{
		Boot(null, hour);
		Do("type " + name, "press Next", "press Next", "press Next", "press Next", "press Let's go!");
		return Cont.use;
	}

	// Restarts the app on the same save, its date moved the given hours back.
	public static void Restart(double hoursBack = 0)
	{
		Do("quit");
		DateTime d = DateTime.Now.AddHours(-hoursBack);
		PlayerPrefs.SetString("date", d.Year + ";" + d.DayOfYear + ";" + d.Hour + ";" + d.Minute + ";" + d.Second + ";");
		Boot(prefs);
	}

	public static void Run(float seconds) { Program.Run(seconds); }

	// Runs the example's commands; a test fails on any exception logged.
	public static void Do(params string[] lines)
	{
		foreach (string l in lines)
		{
			Assert.Equal("", Program.Do(l));
			Assert.Equal(0, Host.exceptions);
		}
	}

	public static bool Shows(string text) { return Host.gui.Exists(e => e.text.Contains(text)); }

	public static string Text(int line) { return Localization.GetText(line); }
}
