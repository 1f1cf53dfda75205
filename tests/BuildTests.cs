using System;
using UnityEngine;
using Xunit;

public class BuildTests
{
	static TimeCont StartTime(string savedDate)
	{
		Sim.Boot();
		Host.Reset();
		if (savedDate != null) PlayerPrefs.SetString("date", savedDate);
		Host.AddScene("Time", () => new GameObject("Time").AddComponent<TimeCont>().time = new int[5]);
		Host.Boot();
		Host.Frame(0.1f);
		return TimeCont.use;
	}

	[Fact]
	public void TimeContAddsSecondsUpToHours()
	{
		TimeCont t = StartTime(null);
		t.time = new[] { 2026, 100, 10, 59, 58 };
		for (int i = 0; i < 25; i++) Host.Frame(0.1f);
		Assert.Equal(new[] { 2026, 100, 11, 0, 0 }, t.time);
	}

	[Fact]
	public void TimeContFindsTheTimeAway()
	{
		DateTime then = DateTime.Now.AddHours(-26);
		TimeCont t = StartTime(then.Year + ";" + then.DayOfYear + ";" + then.Hour + ";" + then.Minute + ";" + then.Second + ";");
		Assert.InRange(t.diffInSeconds, 93600, 93601);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void RestorePadsAShortSaveAndKeepsItsValues()
	{
		Assert.Equal(new[] { 4, 7, 0, 0 }, RestoreScript.Restore(new[] { 4, 7 }, 4));
		Item[] items = RestoreScript.Restore(new[] { new Item { order = true } }, 3);
		Assert.True(items[0].order);
		Assert.NotNull(items[2]);
	}
}
