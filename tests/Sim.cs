using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the example's scenes and commands, with simulated time.
static class Sim
{
	public static string prefs;

	// A fresh app on a new PlayerPrefs file (or on the given one).
	public static void Boot(string file = null)
	{
		prefs = file ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");
		Program.realTime = false;
		Program.Start(prefs);
	}

	public static void Run(float seconds) { Program.Run(seconds); }

	public static void Do(params string[] lines)
	{
		foreach (string l in lines) Assert.Equal("", Program.Do(l));
	}

	public static bool Shows(string text) { return Host.gui.Exists(e => e.text.Contains(text)); }
}
