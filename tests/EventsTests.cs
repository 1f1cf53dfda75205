/*
 * Drives saved games through random and door events. Ready marks every event but the chosen ones
 * as used five times, gives enough lived time and money, leaves one event open and restarts; tests
 * then press answers, tap the door and run time. cEvent and doorEvent hold an index into
 * data.events plus one, so Ready(8, 7) reopens events[7]. Each test checks help text, money, mood
 * and per-event counters, and that Host recorded no exceptions.
 */
using System;
using UnityEngine;
using Xunit;

public class EventsTests
{
	// A game that has lived long enough for events, all events but the given ones used up (5 times),
	// with the given event left open (cEvent, 0 none), restarted on that save.
	static GameData Ready(int open, params int[] left)
	{
		GameData d = Sim.Play().data;
		d.allTime = 5000;
		d.money = 3000;
		// Indices named in left get 0 uses and all others 5, so Ready(0, 15) leaves only
		// events[15] free.
		for (int i = 0; i < d.events.Length; i++) d.events[i] = Array.IndexOf(left, i) < 0 ? 5 : 0;
		d.cEvent = open;
		Sim.Restart();
		// Read after the restart, so the caller gets the data the restarted game uses.
		return Cont.use.data;
	}

	/// <summary>
	/// Day of the year from TimeCont, the value an answered event stores in lastEventDay.
	/// </summary>
	static int Today { get { return TimeCont.use.time[1]; } }

	/// <summary>
	/// Sets each need to its limit; the gift test calls it before each day-long restart so the
	/// needs start that gap full.
	/// </summary>
	static void Fill() { foreach (PlayerState s in Cont.use.player.states) s.current = s.GetLimit(); }

	[Fact]
	public void ADoorEventKnocksAndStartsWhenTheDoorOpens()
	{
		Ready(0, 15);
		Sim.Run(10.5f);
		Cont c = Cont.use;
		// After 10.5 s only events[15] was free, so doorEvent holds 16.
		Assert.Equal(16, c.data.doorEvent);
		Assert.Equal(Sim.Text(72), c.helpText[0]);
		Sim.Do("press OK", "tap Player");
		Assert.True(Sim.Shows("knock"));
		// While someone knocks, two fast_drain markers sit on the same row as the mood label.
		Assert.Equal(2, Host.gui.FindAll(e => e.text == "fast_drain" && e.rect.y == Host.gui.Find(m => m.text == "mood").rect.y).Count);
		float z = 0;
		double mood = c.player.states[2].current;
		// The door's lowest z over five 0.05 s frames shows it shaking to between -0.011 and
		// -0.001.
		for (int i = 0; i < 5; i++) { Sim.Run(0.05f); z = Math.Min(z, c.door.transform.localPosition.z); }
		Assert.InRange(z, -0.011f, -0.001f);
		// Over those 0.25 s mood fell by more than 50 × coof × 0.25, a drain above 50 times coof
		// per second.
		Assert.True(mood - c.player.states[2].current > 50 * c.player.states[2].coof * 0.25);
		// Pressing knock brings back the same Text(72) notice.
		Sim.Do("press knock");
		Assert.Equal(Sim.Text(72), c.helpText[0]);
		// Tapping the door opens it and turns the door event into the open event: cEvent takes 16
		// and doorEvent clears.
		Sim.Do("press OK", "tap Door");
		Sim.Run(2);
		Assert.Equal("open", c.door.a.playing);
		Assert.Equal(Sim.Text(191), c.helpText[0]);
		Assert.Equal(16, c.data.cEvent);
		Assert.Equal(0, c.data.doorEvent);
		Sim.Do("press No, thanks");
		Assert.Equal("open", c.door.a.playing);
		// The door stays open through the answer and closes only with the last OK.
		Sim.Do("press OK");
		Assert.Equal("close", c.door.a.playing);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AnAnswerPaysChangesMoodAndEndsTheEventForToday()
	{
		// Events[7] is reopened as cEvent 8, so its window shows straight after the restart.
		Ready(8, 7);
		Cont c = Cont.use;
		Assert.Equal(Sim.Text(312), c.helpText[0]);
		double mood = c.player.states[2].current;
		Sim.Do("press Agree");
		Sim.Run(2);
		// Agreeing pays 50, so 3000 becomes 3050.
		Assert.Equal(3050, c.data.money);
		// 2592 is 1% of a full mood of 259200, so the answer costs 5%; the extra 100 covers the
		// drain over two seconds.
		Assert.InRange(c.player.states[2].current, mood - 5 * 2592 - 100, mood - 5 * 2592);
		Assert.Equal(Sim.Text(315), c.helpText[1]);
		// The answer counts one use, closes the event and stamps today's day.
		Assert.Equal(1, c.data.events[7]);
		Assert.Equal(0, c.data.cEvent);
		Assert.Equal(Today, c.data.lastEventDay);
		// With its use cleared events[7] is free again, yet nothing opens in 10.5 s because an
		// event already ran today.
		c.data.events[7] = 0;
		Sim.Restart();
		Sim.Run(10.5f);
		Assert.Equal("", Cont.use.helpText[0]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheNeighbourBorrowsAndPaysBackOrNot()
	{
		Ready(2, 1);
		// Refusing the neighbour marks events[1] with 2 and takes no loan.
		Sim.Do("press " + Sim.Text(154));
		Assert.Equal(2, Cont.use.data.events[1]);
		Assert.Equal(0, Cont.use.data.loan.num);
		// Ready runs again, so d belongs to this second game.
		GameData d = Ready(1, 0);
		// Lending costs 500, leaving 2500, and starts a loan due in about a day, 86400 s.
		Sim.Do("press " + Sim.Text(152), "press OK");
		Sim.Run(3);
		Assert.Equal(2500, d.money);
		Assert.Equal(1, d.loan.num);
		Assert.InRange(d.loan.timer, 86390, 86400);
		Sim.Do("press loan");
		Assert.Equal(Sim.Text(74), Cont.use.helpText[0]);
		Assert.Contains(Cont.use.TextTimer(d.loan.timer), Cont.use.helpText[1]);
		Sim.Do("press OK");
		// With coof at 100 and the timer nearly out the neighbour returns; once the door opens
		// money is 3200, 700 above the 2500.
		EventsCont.use.loans[0].coof = 100;
		d.loan.timer = 0.5f;
		Sim.Run(1);
		Assert.StartsWith(Sim.Text(79), Cont.use.helpText[1]);
		Sim.Do("press OK", "tap Door");
		Sim.Run(3);
		Assert.Equal(3200, d.money);
		Assert.Equal(0, d.loan.num);
		d.loan.num = 1;
		d.loan.timer = 0.5f;
		// A coof of -1 instead ends the loan with texts 76 and 77.
		EventsCont.use.loans[0].coof = -1;
		Sim.Run(1);
		Assert.Equal(Sim.Text(76) + "\n" + Sim.Text(77), Cont.use.helpText[1]);
		Assert.Equal(0, d.loan.num);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheParticularAnswersDoTheirPart()
	{
		// Event 3 is open as cEvent 4; answering Text(147) opens the window and counts one use.
		GameData d = Ready(4, 3, 8, 15);
		Sim.Do("press " + Sim.Text(147));
		Sim.Run(2);
		Assert.True(d.windowOpen);
		Assert.Equal(Sim.Text(149), Cont.use.helpText[1]);
		Assert.Equal(1, d.events[3]);
		int[] events = { 6, 13, 15, 8 };
		for (int i = 0; i < events.Length; i++)
		{
			// Each pass reopens one event as its index plus one with lastEventDay cleared,
			// restarts and rereads d from the new game.
			d.cEvent = events[i] + 1;
			d.lastEventDay = 0;
			Sim.Restart();
			d = Cont.use.data;
			// Mood at 100000 is well under the full 259200, so the 5% that event 15 adds (pass 2)
			// shows unclipped.
			Cont.use.player.states[2].current = 100000;
			Sim.Do("press Take it");
			Sim.Run(1);
			Assert.Equal(0, d.cEvent);
			Assert.Equal(Today, d.lastEventDay);
			if (i == 2) Assert.InRange(Cont.use.player.states[2].current, 100000 + 5 * 2592 - 100, 100000 + 5 * 2592);
		}
		// The asserts follow the loop order: spice for 6, the coffee machine and its object for
		// 13, one counted use for 15, and meal 2 with its bag for 8.
		Assert.True(d.spice);
		Assert.Equal(5, d.events[6]);
		Assert.True(d.coffeeMachine);
		Assert.Equal(2, d.events[13]);
		Assert.True(Cont.use.specialObjects[2].activeSelf);
		Assert.Equal(1, d.events[15]);
		Assert.True(d.eat.stat);
		Assert.Equal(2, d.cEat);
		Assert.True(Cont.use.eatBag.activeSelf);
		Assert.Equal(1, d.events[8]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AnEventLeftOpenComesBackAndADoorEventWaits()
	{
		// Only events[7] is free, so it opens after 10.5 s as cEvent 8 and comes back after the
		// restart.
		Ready(0, 7);
		Sim.Run(10.5f);
		Assert.Equal(8, Cont.use.data.cEvent);
		Sim.Restart();
		Assert.Equal(Sim.Text(312), Cont.use.helpText[0]);
		Assert.True(Sim.Shows("Agree"));
		Sim.Run(1);
		// A waiting door event does not open by itself: after the restart there is no help text,
		// only the knock, until the door is tapped.
		Cont.use.data.cEvent = 0;
		Cont.use.data.doorEvent = 13;
		Sim.Restart();
		Sim.Run(10.5f);
		Assert.Equal("", Cont.use.helpText[0]);
		Assert.True(Sim.Shows("knock"));
		Sim.Do("tap Door");
		Sim.Run(2);
		Assert.Equal(Sim.Text(335), Cont.use.helpText[0]);
		Assert.True(Sim.Shows("Buy a ticket"));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheDailyGiftGrowsDayByDayAndRestartsAfterAGap()
	{
		Cont c = Sim.Play();
		c.data.giftNum = 2;
		c.data.money = 1000;
		c.data.lastEventDay = Today;
		Sim.Restart(24);
		// Gift 3, a day later, includes a nootropic, named by Text(205), and 100 money: 1000
		// becomes 1100.
		Assert.Equal(Sim.Text(201) + ": 3", Cont.use.helpText[0]);
		Assert.Contains(Sim.Text(205), Cont.use.helpText[1]);
		Assert.Equal(1, Cont.use.data.nootrop);
		Sim.Run(3);
		Assert.Equal(1100, Cont.use.data.money);
		Fill();
		Sim.Restart(24);
		// The next day gives gift 4, with no nootropic and 125 money: 1100 becomes 1225.
		Assert.Equal(4, Cont.use.data.giftNum);
		Assert.DoesNotContain(Sim.Text(205), Cont.use.helpText[1]);
		Sim.Run(3);
		Assert.Equal(1225, Cont.use.data.money);
		Fill();
		// A two-day gap sets giftNum back to 0.
		Sim.Restart(48);
		Assert.Equal(0, Cont.use.data.giftNum);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AClockTurnedBackRunsTheTimeMachine()
	{
		Cont c = Sim.Play();
		c.data.money = 3000;
		// Restarting with the clock two hours behind shows Text(263), and four seconds on money
		// grows by half, 3000 to 4500.
		Sim.Restart(-2);
		Assert.Equal(Sim.Text(263), Cont.use.helpText[0]);
		Sim.Run(4);
		Assert.Equal(4500, Cont.use.data.money);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AnEventThatCostsMoneyWaitsForThatMoney()
	{
		Ready(0, 4, 9, 14, 16).money = 100;
		// With only events 4, 9, 14 and 16 free and 100 money, nothing opens in 10.5 s.
		Sim.Run(10.5f);
		Assert.Equal(0, Cont.use.data.cEvent);
	}

	[Fact]
	public void EventsKeepToTheirConditions()
	{
		GameData d = Sim.Play().data;
		d.allTime = 5000;
		d.money = 1000;
		d.events = new int[d.events.Length];
		for (int i = 11; i < d.events.Length; i++) d.events[i] = 5;
		d.events[0] = 2;
		d.windowOpen = true;
		d.eat.stat = true;
		d.spice = true;
		d.loan.num = 2;
		d.loan.timer = 90000;
		Sim.Restart();
		MainEventWithConditions[] e = EventsCont.use.events;
		// minAllTime 6000 exceeds the 5000 lived and minMoney 2000 the 1000 held; the other edits
		// change time limits, and with all of them neither an event nor a door event opens.
		e[4].minAllTime = 6000;
		e[5].timeLimit = new Vector2(24, 0);
		e[7].timeLimit = new Vector2(0, -1);
		e[9].minMoney = 2000;
		e[10].timeLimit = new Vector2(24, 0);
		Sim.Run(10.5f);
		Assert.Equal(0, Cont.use.data.cEvent);
		Assert.Equal(0, Cont.use.data.doorEvent);
		EventsCont ev = EventsCont.use;
		// An empty condition list passes with a second argument of 0 and fails with 1.
		Assert.False(ev.CheckEventCondition(new Vector3[0], 1));
		Assert.True(ev.CheckEventCondition(new Vector3[0], 0));
		Cont.use.data.events[4] = 3;
		// With events[4] at 3, an entry with z 1 passes only for y 3, one with z 0 fails for y 3
		// and passes for y 2, and one failing entry fails the whole list.
		Assert.False(ev.CheckEventCondition(new[] { new Vector3(4, 3, 0) }, 0));
		Assert.True(ev.CheckEventCondition(new[] { new Vector3(4, 2, 0) }, 0));
		Assert.True(ev.CheckEventCondition(new[] { new Vector3(4, 3, 1) }, 0));
		Assert.False(ev.CheckEventCondition(new[] { new Vector3(4, 3, 1), new Vector3(4, 2, 1) }, 0));
		Assert.Equal(0, Host.exceptions);
	}
}
