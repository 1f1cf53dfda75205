/*
 * Plays a new game and checks needs, death and revival, nootropic speed-ups and food through taps,
 * presses and Sim.Run time steps, reading the help text, need percents, money and food flags.
 * Satiety and mood are full at 259200, so 2592 is 1%, as the sums below use. T shortens Sim.Text
 * and Shown looks for a button with that label; each test ends by checking Host recorded no
 * exceptions.
 */
using UnityEngine;
using Xunit;

// Needs, status panel, death, revival, speed-up; food ordering, delivery, eating, spice, coffee.
public class NeedsFoodTests
{
	static string T(int line) { return Sim.Text(line); }

	static bool Shown(string button) { return Host.gui.Exists(e => e.kind == "button" && e.text == button); }

	[Fact]
	public void TappingThePersonShowsTheNeedsAndClosesAfterFiveSeconds()
	{
		Cont c = Sim.Play();
		// After six seconds the needs panel is closed before the player is tapped.
		Sim.Run(6);
		Assert.False(Shown("vigor"));
		Sim.Do("tap Player");
		Assert.True(Shown("vigor") && Sim.Shows("Alice"));
		// The panel closes by itself 5 s after the tap.
		Sim.Run(5.5f);
		Assert.False(Shown("vigor"));
		Sim.Do("tap Player", "press satiety");
		Assert.Equal(T(14), c.helpText[0]);
		Assert.StartsWith("100%\n" + T(17) + " ", c.helpText[1]);
		Sim.Do("press OK");
		c.data.windowOpen = false;
		// With the window shut and SetTime(0) called, vigor shows texts 18 and 19 and offers
		// buttons 180 and 181.
		c.SetTime(0);
		Sim.Do("press vigor");
		Assert.EndsWith("\n" + T(18) + "\n" + T(19), c.helpText[1]);
		Assert.True(Shown(T(180)) && Shown(T(181)));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ARefillingNeedTellsTheTimeUntilFull()
	{
		Cont c = Sim.Play();
		Sim.Do("tap PC");
		Sim.Run(3);
		Sim.Do("press " + T(32), "press " + T(35));
		// 259200 - 7260 = 251940 is 97.2%, shown as 97%; the missing 7260 refill in 3600 s, about
		// 2 per second in this activity.
		c.player.states[2].current = 259200 - 7260;
		Sim.Do("press mood");
		Assert.Equal("97%\n" + T(21) + "\n" + c.TextTimer(3600), c.helpText[1]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AnEmptyNeedKillsAndStartingOverBeginsANewGame()
	{
		Sim.Play();
		Sim.Restart();
		Cont c = Cont.use;
		c.player.states[0].current = 3;
		// Satiety at 3 runs out within 5 s and kills.
		Sim.Run(5);
		Assert.True(c.player.dead);
		Assert.Equal(4, c.player.cAction);
		Assert.Equal(T(210), c.helpText[0]);
		Assert.StartsWith(T(102) + " ", c.helpText[1]);
		Assert.EndsWith(T(265) + ": " + T(14), c.helpText[1]);
		// Text(12) starts over: a new game with 200 money and no nootropics.
		Sim.Do("press " + T(12));
		Sim.Run(1);
		Assert.Equal(T(281), Cont.use.helpText[0]);
		Assert.Equal(200, Cont.use.data.money);
		Assert.Equal(0, Cont.use.data.nootrop);
		// Someone knocking drains mood 100 times faster: a full mood ran out 2592 s after leaving.
		Cont.use.data.doorEvent = 1;
		double lived = Cont.use.data.allTime;
		Sim.Restart(1);
		Assert.True(Cont.use.player.dead);
		// A dead player stops counting lived time, so an hour away adds about 2592 s, not 3600.
		Assert.InRange(Cont.use.data.allTime, lived + 2585, lived + 2595);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void RevivalTakesThreeNootropicsAndNothingWithFewerOrUnpaid()
	{
		Cont c = Sim.Play();
		c.data.nootrop = 2;
		// Mood at 2 runs out within 4 s.
		c.player.states[2].current = 2;
		Sim.Run(4);
		Sim.Do("press " + T(13));
		Assert.Equal(T(206), c.helpText[0]);
		// Answer 2 with only two nootropics changes nothing.
		Sim.Do("press " + c.actionEvents[9].@event.answer[2].name);
		Assert.Equal(T(206), c.helpText[0]);
		Assert.Equal(2, c.data.nootrop);
		Sim.Do("press " + c.actionEvents[9].@event.answer[0].name);
		Assert.Equal(T(65), c.helpText[0]);
		c.data.nootrop = 3;
		Sim.Do("press OK", "press " + T(13));
		Sim.Do("press " + c.actionEvents[9].@event.answer[2].name);
		// With three, answer 2 revives at full mood, spending all three nootropics and 100 of the
		// 200 money; the player is reread from Cont.use after the wait.
		Sim.Run(3);
		Player p = Cont.use.player;
		Assert.False(p.dead);
		Assert.Equal(0, Cont.use.data.nootrop);
		Assert.Equal(100, Cont.use.data.money);
		Assert.Equal(100, p.Percent(p.states[2]));
		Assert.Equal(T(206), Cont.use.helpText[0]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ANootropicSpeedsWorkUpForADayAlsoWhileAway()
	{
		Cont c = Sim.Play();
		Sim.Do("tap PC");
		Sim.Run(3);
		// Without a nootropic the speed-up answer gives Text(185).
		Sim.Do("press " + T(39), "press X1", "press " + T(181), "press " + c.actionEvents[4].@event.answer[2].name);
		Assert.Equal(T(185), c.helpText[1]);
		c.data.nootrop = 1;
		Sim.Do("press OK", "press X1", "press " + T(181), "press " + c.actionEvents[4].@event.answer[2].name);
		Assert.StartsWith(T(178) + "\n" + T(227), c.helpText[1]);
		// With one it starts a speed-up of about a day, 86400 s.
		Assert.InRange(c.data.speedTime, 86300, 86400);
		int money = c.data.money;
		Sim.Do("press OK", "press X2");
		Assert.Equal(T(177), c.helpText[0]);
		Sim.Do("press OK");
		// 46 s of work after X2 add 3 or 4 money.
		Sim.Run(46);
		Assert.InRange(c.data.money, money + 3, money + 4);
		Sim.Do("press " + T(80), "press " + T(245), "press " + T(181), "press " + T(82) + " (" + T(184) + " 0)");
		Assert.StartsWith(T(186), c.helpText[1]);
		float left = c.data.speedTime;
		Sim.Restart(2);
		// Two hours away take 7200 s, within 10 s, off the remaining speed-up.
		Assert.InRange(Cont.use.data.speedTime, left - 7210, left - 7190);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void FoodIsOrderedOnThePcForItsPrice()
	{
		Cont c = Sim.Play();
		Sim.Do("tap PC");
		Sim.Run(3);
		Sim.Do("press " + T(41));
		// Text(48)'s entry is drawn with less red than Text(42)'s, and choosing it gives Text(237)
		// instead of an order.
		Assert.True(Host.gui.Find(e => e.text == T(48)).color.r < Host.gui.Find(e => e.text == T(42)).color.r);
		Sim.Do("press " + T(48), "press Yes");
		Assert.Equal(T(237), c.helpText[0]);
		Sim.Do("press OK", "tap PC", "press " + T(41), "press " + T(42));
		Assert.Equal(T(43) + "\n" + T(129) + "?", c.helpText[1]);
		Sim.Do("press No");
		Assert.False(c.data.eat.order);
		Sim.Do("tap PC", "press " + T(41), "press " + T(42), "press Yes");
		Sim.Run(2);
		// Text(42) costs 50, so 200 becomes 150, with delivery due in about 600 s.
		Assert.Equal(150, c.data.money);
		Assert.InRange(c.data.eat.timer, 590, 600);
		Assert.StartsWith(T(68) + "\n" + T(111), c.helpText[1]);
		Sim.Do("press OK", "tap PC", "press " + T(41));
		// Ordering again while food is on its way gives Text(67).
		Assert.Equal(T(67), c.helpText[0]);
		Sim.Do("press OK");
		// While food is on its way the satiety button has green below 0.6; it clears once the
		// timer runs out.
		Assert.True(Host.gui.Exists(e => e.text == "satiety" && e.color.g < 0.6f));
		c.data.eat.timer = 1;
		Sim.Run(2);
		Assert.False(Host.gui.Exists(e => e.text == "satiety" && e.color.g < 0.6f));
		Sim.Do("press satiety");
		Assert.Equal(string.Format(T(69), T(97)), c.helpText[1]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void DeliveredFoodComesThroughTheDoorAndIsEatenAtThePc()
	{
		Cont c = Sim.Play();
		c.data.eat.order = true;
		c.data.cEat = 3;
		c.player.states[0].current = 100000;
		Sim.Do("tap Door");
		Sim.Run(3);
		Assert.True(c.eatBag.activeSelf && c.data.eat.stat);
		Sim.Do("tap PC");
		Sim.Run(3);
		Assert.True(c.eatObj[3].activeSelf && !c.eatBag.activeSelf);
		Sim.Do("press " + T(39), "tap PC", "press " + T(41));
		// The food offered is named by the first word of Text(48).
		Assert.Equal(T(48).Split(' ')[0], c.helpText[0]);
		Sim.Do("press Yes");
		Sim.Run(4);
		// Meal 3 adds 50% satiety: 100000 + 129600 = 229600, less up to 600 drained over the wait.
		Assert.InRange(c.player.states[0].current, 229000, 229600);
		Assert.False(c.eatObj[3].activeSelf || c.data.eat.stat);
		Assert.Equal(1, c.player.cAction2);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TappingTheFoodAtThePcOffersIt()
	{
		Cont c = Sim.Play();
		c.data.eat.stat = true;
		c.data.cEat = 2;
		c.eatObj[2].SetActive(true);
		Sim.Do("tap PC");
		Sim.Run(3);
		// Tapping the meal shown at the PC offers it as a question.
		Sim.Do("tap Rolls");
		Assert.Equal(T(47) + "\n" + T(82) + "?", c.helpText[1]);
		Sim.Do("press Yes");
		Sim.Run(2);
		Assert.False(c.eatObj[2].activeSelf);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void SpiceHalvesTheMoodFiveSecondsLater()
	{
		Cont c = Sim.Play();
		c.data.spice = true;
		// 129600 is 50% mood.
		c.player.states[2].current = 129600;
		Sim.Do("tap PC");
		Sim.Run(3);
		Sim.Do("press " + T(52));
		// Four seconds after eating mood is still 50%; by seven it has halved to 25% and the spice
		// is used up.
		Sim.Run(4);
		Assert.Equal(50, c.player.Percent(c.player.states[2]));
		Sim.Run(3);
		Assert.Equal(T(70), c.helpText[0]);
		Assert.Equal(25, c.player.Percent(c.player.states[2]));
		Assert.False(c.data.spice);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheCoffeeMachineOffersTheSpeedUp()
	{
		Sim.Play().data.coffeeMachine = true;
		Sim.Restart();
		Sim.Do("tap CoffeeMachine");
		// The coffee machine opens the same Text(177) prompt as the X2 button.
		Assert.Equal(T(177), Cont.use.helpText[0]);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void EachFoodChangesSatietyAndMoodByItsOwnAmounts()
	{
		Player p = Sim.Play().player;
		int[,] change = { { 15, -20 }, { 20, 10 }, { 25, 20 }, { 50, 20 }, { 80, 60 } };
		for (int n = 0; n < 5; n++)
		{
			// 25920 and 77760 are 10% satiety and 30% mood of the full 259200.
			p.states[0].current = 25920;
			p.states[2].current = 77760;
			p.c.data.cEat = n;
			// Eat runs as a coroutine for meal cEat; seven seconds let it finish.
			p.StartCoroutine(p.Eat());
			Sim.Run(7);
			int mood = change[n, 1];
			// Meal 1 shows Text(93) and one of two outcomes: Text(95) means mood falls 10 instead
			// of rising 10.
			if (n == 1)
			{
				Assert.Equal(T(93), p.c.helpText[0]);
				if (p.c.helpText[1] == T(95)) mood = -10;
				else Assert.Equal(T(94), p.c.helpText[1]);
			}
			// For meal 4, satiety reaches 10 + 80 = 90% and mood 30 + 60 = 90%.
			Assert.Equal(10 + change[n, 0], p.Percent(p.states[0]));
			Assert.Equal(30 + mood, p.Percent(p.states[2]));
			// cEat is reset to 0 after each meal.
			Assert.Equal(0, p.c.data.cEat);
		}
		Assert.Equal(0, Host.exceptions);
	}
}
