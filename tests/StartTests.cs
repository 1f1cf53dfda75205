/*
 * Checks starting and saving: the tutorial keeps the typed name, a reload command hands its screen
 * to the next command, a save loads its data, and two days away drain the needs until the person
 * dies.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheTutorialKeepsTheTypedName()
	{
		Sim.Boot();
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(Sim.Shows(Sim.Text(282)));
		Sim.Do("type Alice", "press Next", "press Next", "press Next", "press Next", "press Let's go!");
		Assert.Equal("Alice", Cont.use.data.name);
		Assert.Equal("", Cont.use.helpText[0]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ACommandThatReloadsTheGameLeavesTheNextOneItsScreen()
	{
		Sim.Play();
		// Start over is pressed twice, and after that reload the typed name still shows on the new
		// tutorial screen.
		Sim.Do("press Menu", "press Start over", "press Start over", "type Max");
		Assert.True(Sim.Shows(Sim.Text(282)) && Sim.Shows("Max"));
	}

	[Fact]
	public void ASaveLoadsWithTheSameData()
	{
		Cont c = Sim.Play("Bob");
		c.data.money = 1234;
		double vigor = c.player.states[1].current;
		Sim.Restart();
		Assert.Equal("Bob", Cont.use.data.name);
		Assert.Equal(1234, Cont.use.data.money);
		// Vigor may drop by up to 60 from the value before the restart.
		Assert.InRange(Cont.use.player.states[1].current, vigor - 60, vigor);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TwoDaysAwayDrainTheNeedsAndTheEmptyOneKills()
	{
		Cont c = Sim.Play();
		c.player.states[1].current = 100000;
		Sim.Restart(48);
		Player p = Cont.use.player;
		// Forty-eight hours away drains 172800 seconds, so need 0 ends near 259200 − 172800 =
		// 86400, within a minute. An emptied need kills the person.
		Assert.InRange(p.states[0].current, 259200 - 172800 - 60, 259200 - 172800 + 60);
		Assert.True(p.dead);
		Assert.Equal(Sim.Text(210), Cont.use.helpText[0]);
		Assert.Contains(Sim.Text(265) + ": " + Sim.Text(15), Cont.use.helpText[1]);
		Assert.Equal(0, Host.exceptions);
	}
}
