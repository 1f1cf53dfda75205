/*
 * Checks TimeCont's clock, its away-time counting and RestoreScript.Restore's padding. StartTime
 * optionally stores a saved date under "date" before booting a one-object scene with a TimeCont,
 * then runs one 0.1 s frame and returns TimeCont.use.
 */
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
		// 25 frames of 0.1 s add 2.5 s to 10:59:58, so minutes and hours roll over to 11:00:00.
		for (int i = 0; i < 25; i++) Host.Frame(0.1f);
		Assert.Equal(new[] { 2026, 100, 11, 0, 0 }, t.time);
		t.time = new[] { 2026, 365, 23, 59, 59 };
		Host.Frame(1);
		Assert.Equal(new[] { 2027, 1, 0, 0, 0 }, t.time);
		// 2028 is a leap year, so day 365 rolls to day 366, not to the next year.
		t.time = new[] { 2028, 365, 23, 59, 59 };
		Host.Frame(1);
		Assert.Equal(new[] { 2028, 366, 0, 0, 0 }, t.time);
	}

	[Fact]
	public void TimeContFindsTheTimeAway()
	{
		DateTime then = DateTime.Now.AddHours(-26);
		TimeCont t = StartTime(then.Year + ";" + then.DayOfYear + ";" + then.Hour + ";" + then.Minute + ";" + then.Second + ";");
		// 26 hours away is 93600 s; the extra second allows for the clock ticking between saving
		// and reading.
		Assert.InRange(t.diffInSeconds, 93600, 93601);
		t.time = new[] { 2027, 1, 12, 0, 0 };
		t.oldTime = new[] { 2026, 365, 12, 0, 0 };
		t.DateDiff().MoveNext();
		Assert.Equal(86400, t.diffInSeconds);
		t.time = new[] { 2028, 100, 12, 0, 0 };
		t.oldTime = new[] { 2028, 100, 12, 0, 1 };
		// An old time one second after the current one makes DateDiff end at once.
		Assert.False(t.DateDiff().MoveNext());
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
