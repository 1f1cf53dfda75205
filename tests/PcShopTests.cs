/*
 * Drives a new game through Sim's text commands (tap, press, click, swipe, wait) and checks the
 * PC, the shop, deliveries and the placing of posters and figures. The checks read Cont's save
 * data, the player's need rates, renderers and help texts. Rates and Same take a snapshot of the
 * need rates and later compare against it, to prove that an activity put every rate back. Shop and
 * Card reach the shop and its cards the way a player would. Restart reloads the same save with no
 * daily event in the way. Most tests end by requiring that no exception was logged.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The PC (work, internet, games, models), the shop with its orders and deliveries, and placing
// posters and figures.
public class PcShopTests
{
	/// <summary>
	/// Takes a snapshot of the rate (coof) of every need, so that a test can later check that an
	/// activity restored them.
	/// </summary>
	static float[] Rates(Cont c) { return c.player.states.Select(s => s.coof).ToArray(); }

	static void Same(float[] r, Cont c)
	{
		// Compares only the first three needs, to four decimal places, so that float rounding from
		// multiplying and then dividing a rate does not fail the check.
		for (int i = 0; i < 3; i++) Assert.Equal(r[i], c.player.states[i].coof, 4);
	}

	/// <summary>
	/// Opens the shop through the PC's Leisure menu and waits a second, so that the screen and
	/// camera have settled before a card is clicked.
	/// </summary>
	static void Shop() { Sim.Do("tap PC", "press Leisure", "press Shop", "wait 1"); }

	// Clicks the shop card that shows this texture.
	static void Card(string tex)
	{
		// Finds the GUI element that draws this texture by its name, then clicks 5 units in from
		// its corner so that the click lands inside the card.
		Rect r = Host.gui.Find(e => e.kind == "texture" && e.text == tex).rect;
		// Invariant culture keeps the coordinates in the command text independent of the machine's
		// number format.
		Sim.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r.x + 5, r.y + 5));
	}

	static void Press(string keys)
	{
		// An 'O' presses Owned and every other character presses Ordered, so a cheat sequence can
		// be written as a string of O and R.
		foreach (char k in keys) Sim.Do(k == 'O' ? "press Owned" : "press Ordered");
	}

	// Restarts with no daily event due and any window (e.g. the daily gift) closed.
	static Cont Restart(double hours)
	{
		// Today's event is marked as seen before the restart, so no daily event opens over the
		// room.
		Cont.use.data.lastEventDay = DateTime.Now.DayOfYear;
		Sim.Restart(hours);
		// ResetText clears any window the restart left open, and the short run lets the closing
		// take effect.
		Cont.use.ResetText();
		Sim.Run(0.1f);
		return Cont.use;
	}

	/// <summary>
	/// Returns null for a hidden renderer, so a test can assert an empty poster or pillow place
	/// with Assert.Null.
	/// </summary>
	static string Tex(Renderer r) { return r.enabled ? r.material.mainTexture.name : null; }

	[Fact]
	public void TappingThePcSeatsThePersonAndStartsIt()
	{
		Cont c = Sim.Play();
		Sim.Do("tap PC", "wait 1");
		Assert.Equal(2, c.player.cAction);
		// Seated means that the position equals the fixed spot stored for action 2, the value
		// cAction takes at the PC.
		Assert.True(c.player.transform.position == c.player.playerSettings[2].staticPos);
		Assert.True(c.pc.pcLight.enabled);
		Assert.Equal("startPC", c.pc.anim[0].playing);
		Assert.Equal("desktop0", c.pc.ss[0].mat.mainTexture.name);
		foreach (int n in new[] { 32, 39, 41, 54 }) Assert.True(Sim.Shows(Sim.Text(n)));
		Assert.False(Sim.Shows(Sim.Text(52)));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void WorkPaysACoinEvery30SecondsAndLeavingThePcEndsIt()
	{
		Cont c = Sim.Play();
		float[] r = Rates(c);
		Sim.Do("tap PC", "press Work");
		int money = c.data.money;
		// On the default model, Work multiplies need 1's rate by 5, the same factor the work info
		// text shows next to 30 seconds.
		Assert.Equal(r[1] * 5, c.player.states[1].coof, 4);
		Assert.Contains(c.pc.ss[0].mat.mainTexture, c.pc.code);
		Sim.Run(30);
		// Thirty seconds of work earn exactly one coin.
		Assert.Equal(money + 1, c.data.money);
		Sim.Do("click 570 20");
		Assert.True(Sim.Shows(Sim.Text(39)) && Sim.Shows(string.Format(Sim.Text(40), 30, 5)));
		// Tapping the floor leaves the PC. cAction2 returns to 0, the light goes off, the end
		// animation plays and every rate is back.
		Sim.Do("press OK", "tap Floor");
		Assert.Equal(0, c.player.cAction2);
		Assert.False(c.pc.pcLight.enabled);
		Assert.Equal("endPC", c.pc.anim[0].playing);
		Same(r, c);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void InternetRefillsMoodAndGamesAreRefusedOnModelOne()
	{
		Cont c = Sim.Play("Alice", 12);
		float[] r = Rates(c);
		Sim.Do("tap PC", "press Leisure", "press Internet");
		// Internet multiplies need 2's rate by −2, so the need refills instead of draining.
		Assert.Equal(r[2] * -2, c.player.states[2].coof, 4);
		Assert.Contains(c.pc.ss[0].mat.mainTexture, c.pc.internet);
		Sim.Do("tap PC", "press Leisure", "press Games");
		// On model 0, Games doubles need 1's rate and multiplies need 2's rate by −8.
		Assert.Equal(r[1] * 2, c.player.states[1].coof, 4);
		Assert.Equal(r[2] * -8, c.player.states[2].coof, 4);
		Assert.Contains(c.pc.ss[0].mat.mainTexture, c.pc.games);
		// With cUse 1 on group 2, the Games button is drawn greyed at 0.7, and pressing it shows
		// text 259 instead of starting the game.
		c.data.shop[2].cUse = 1;
		Sim.Do("tap Floor", "tap PC", "wait 1", "press Leisure");
		Assert.Equal(new Color(0.7f, 0.7f, 0.7f), Host.gui.Find(e => e.text == Sim.Text(38)).color);
		Sim.Do("press Games");
		Assert.Equal(Sim.Text(259), c.helpText[1]);
		Same(r, c);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void UsingAComputerModelSwitchesItsObjectsAndTexts()
	{
		Cont c = Sim.Play();
		// Owning the first two items of group 2 lets both computer cards be chosen under Owned.
		c.data.shop[2].items[0].stat = c.data.shop[2].items[1].stat = true;
		Shop();
		Sim.Do("press Owned");
		Card("computer1");
		Sim.Do("press Use", "wait 1");
		Assert.Equal(1, c.pc.pcNum);
		Assert.True(c.pc.objs[1].activeSelf && !c.pc.objs[0].activeSelf);
		// Model 1 halves the work factor from 5 to 2.5, as its work text shows, and disables the
		// third leisure action.
		Assert.Equal(string.Format(Sim.Text(40), 30, 2.5f), c.pc.co.actions[1].about);
		Assert.False(c.pc.co.actions[0].actions[2].enabled);
		Shop();
		Sim.Do("press Owned");
		Card("computer2");
		Sim.Do("press Use", "wait 1");
		Assert.Equal(2, c.pc.pcNum);
		Assert.True(c.pc.co.actions[0].actions[2].enabled);
		// Model 2 enables that action again, with its text formatted with 16.
		Assert.Equal(string.Format(Sim.Text(36), 16), c.pc.co.actions[0].actions[2].about);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ASaveMadeInAnActivityStartsInItAndPaysTheWorkDoneAway()
	{
		Cont c = Sim.Play("Alice", 12);
		Sim.Do("tap PC", "press Work");
		int money = c.data.money;
		// The restart is one hour back, so the hour of work done while away is paid: 3600 / 30 =
		// 120 coins, plus at most one more from the second run afterwards.
		c = Restart(1);
		Sim.Run(1);
		// The save keeps the activity, so the person starts seated (cAction 2) and still working
		// (cAction2 1).
		Assert.Equal(2, c.player.cAction);
		Assert.Equal(1, c.player.cAction2);
		Assert.InRange(c.data.money, money + 120, money + 121);
		Sim.Do("tap PC", "press Leisure", "press Internet");
		c = Restart(0);
		// A save made during Internet resumes it, with cAction2 2 and an internet texture on the
		// screen.
		Assert.Equal(2, c.player.cAction2);
		Assert.Contains(c.pc.ss[0].mat.mainTexture, c.pc.internet);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AnAquariumSlowsMoodWhileWorkingAndSpeedsItInLeisure()
	{
		Cont c = Sim.Play();
		c.data.shop[4].items[0].stat = true;
		float[] r = Rates(c);
		Sim.Do("tap PC", "press Work");
		// With the aquarium owned, work's ×5 on need 2 is scaled by 0.8, and Internet's ×−2 by
		// 1.25.
		Assert.Equal(r[2] * 5 * 0.8f, c.player.states[2].coof, 4);
		Sim.Do("tap PC", "press Leisure", "press Internet");
		Assert.Equal(r[2] * -2 * 1.25f, c.player.states[2].coof, 4);
		Sim.Do("tap Floor");
		Same(r, c);
	}

	[Fact]
	public void TheDeskLampCountsAgainstDarknessAtThePcAndIsSaved()
	{
		Cont c = Sim.Play();
		// SetTime(1) and the main lamp switched off make the PC seat dark (sleepStat true) until
		// the desk lamp is switched on.
		c.SetTime(1);
		c.lTurn.Lamp(false);
		Sim.Do("tap PC", "wait 1");
		Assert.True(c.sleepStat);
		Sim.Do("press " + Sim.Text(54));
		Assert.False(c.sleepStat);
		Assert.Equal(Color.green, c.pc.co.actions[4].textColor);
		// After a restart, the desk lamp's lampStat[1] is kept and its light is active and
		// enabled.
		c = Restart(0);
		Light l = GameObject.Find("DeskLampLight").GetComponent<Light>();
		Assert.True(c.data.lampStat[1] && l.gameObject.activeInHierarchy && l.enabled);
	}

	[Fact]
	public void EachActivityOnThenOffRestoresEveryRate()
	{
		Cont c = Sim.Play();
		Player p = c.player;
		c.data.shop[4].items[0].stat = true;
		float[] r = Rates(c);
		// These are the work factors on need 0 for models 0 to 3. Each activity is switched on
		// directly through Player and off through DisableAction, and every rate must return to the
		// snapshot even with the aquarium in play.
		float[] work = { 5, 2.5f, 2.5f, 1.25f };
		for (int n = 0; n < 4; n++)
		{
			c.pc.pcNum = n;
			p.Work(true);
			Assert.Equal(r[0] * work[n], p.states[0].coof, 4);
			p.DisableAction();
			Same(r, c);
			foreach (Action<bool> a in new Action<bool>[] { p.Internet, p.Games })
			{
				a(true);
				p.DisableAction();
				Same(r, c);
			}
		}
		c.pc.pcNum = 2;
		p.Games(true);
		// Games on model 2 with the aquarium gives need 2 a rate of r × −32 × 1.25, so a rate of 1
		// becomes −40.
		Assert.Equal(r[2] * -32 * 1.25f, p.states[2].coof, 4);
	}

	[Fact]
	public void TheShopOpensAtTheScreenWithItsGroupsAndScrolls()
	{
		Cont c = Sim.Play();
		Shop();
		Assert.True(c.shop);
		// The shop moves the camera close to the PC screen, checked to within 0.01.
		Assert.True(Vector3.Distance(Camera.main.transform.position, new Vector3(-2.475f, 0.63f, -5.11f)) < 0.01f);
		foreach (int n in new[] { 113, 114, 131, 132, 81 }) Assert.True(Sim.Shows(Sim.Text(n)));
		// A swipe of −366 scrolls the list so that text 116 appears and text 113 is gone.
		Sim.Do("swipe -366");
		Assert.True(Sim.Shows(Sim.Text(116)) && !Sim.Shows(Sim.Text(113)));
	}

	[Fact]
	public void BuyingTakesThePriceOrdersWithTheLeadTimeAndReopensTheShop()
	{
		Cont c = Sim.Play();
		Shop();
		Card("shop_pillows");
		Assert.True(Sim.Shows(Sim.Text(118)) && Sim.Shows("300 ₽"));
		Card("pillow0");
		// Buying with too little money shows text 237 and returns to the shop without placing an
		// order.
		Sim.Do("press Buy");
		Assert.Equal(Sim.Text(237), c.helpText[0]);
		Sim.Do("press OK", "wait 1");
		Assert.True(c.shop);
		// With 1000, the order is placed and its timer starts counting down from 43200. The
		// balance moves toward 1000 − 300 = 700 over time and reaches it after two seconds.
		c.data.money = 1000;
		Sim.Do("press Buy");
		Assert.Equal(Sim.Text(109), c.helpText[0]);
		Assert.True(c.data.shop[0].items[0].order);
		Assert.InRange(c.data.shop[0].items[0].timer, 43199, 43200);
		Assert.InRange(c.data.money, 701, 999);
		Sim.Do("wait 2", "press OK", "wait 1");
		Assert.Equal(700, c.data.money);
		Assert.True(c.shop);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void OwnedAndOrderedListTheirItemsAndUseAndInfoAnswer()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[1].stat = true;
		// An ordered item with 600 seconds left shows under Ordered. Its Info gives the same text
		// as OrderText for its name line and remaining timer.
		c.data.shop[1].items[0].order = true;
		c.data.shop[1].items[0].timer = 600;
		Shop();
		Sim.Do("press Ordered");
		Assert.True(Sim.Shows(Sim.Text(133)) && !Sim.Shows(Sim.Text(119)));
		Card("poster0");
		Sim.Do("press Info");
		Assert.Equal(c.pc.OrderText(133, (float)c.data.shop[1].items[0].timer), c.helpText[1]);
		Sim.Do("press OK", "wait 1", "press Owned");
		Card("pillow1");
		// Using the second pillow item sets data.pillow to 2, which is the item index plus one,
		// and puts that texture on the pillow.
		Sim.Do("press Use");
		Assert.Equal(2, c.data.pillow);
		Assert.Equal("pillow1", Tex(c.pillows[0].GetComponent<MeshRenderer>()));
	}

	[Fact]
	public void TheOrderListHoldsOwnedOrOrderedItemsWithTheirPlaces()
	{
		Cont c = Sim.Play();
		c.data.shop[1].items[2].order = c.data.shop[4].items[0].order = true;
		// GetOrder(2) fills cOrders with the ordered items as group, item and name line.
		// GetOrder(1) gives the owned ones, which in a new game is only group 3 item 0, so
		// clearing its stat leaves the list empty.
		c.pc.GetOrder(2);
		Assert.Equal(new[] { "1 2 135", "4 0 230" }, c.pc.cOrders.Select(o => o.groupNum + " " + o.itemNum + " " + o.nameNum));
		c.pc.GetOrder(1);
		Assert.Equal(new[] { "3 0 139" }, c.pc.cOrders.Select(o => o.groupNum + " " + o.itemNum + " " + o.nameNum));
		c.data.shop[3].items[0].stat = false;
		c.pc.GetOrder(1);
		Assert.Empty(c.pc.cOrders);
	}

	[Fact]
	public void TheOrderIconGivesTheTimeLeftAndSkipsADayForANootropic()
	{
		Cont c = Sim.Play();
		Item order = c.data.shop[1].items[0];
		order.order = true;
		// With 80000 seconds left, the order icon offers a nootropic. It fails with text 181 while
		// none is held. With one held, it is used up and the timer ends at 0.
		order.timer = 80000;
		Sim.Run(0.5f);
		Sim.Do("press order");
		Assert.Equal(Sim.Text(84), c.helpText[0]);
		Sim.Do("press " + c.UseNootropText("1/" + Localization.GetArray(27, ";")[0]));
		Assert.Equal(Sim.Text(181), c.helpText[0]);
		c.data.nootrop = 1;
		Sim.Do("press " + Sim.Text(10), "press order", "press " + c.UseNootropText("1/" + Localization.GetArray(27, ";")[0]));
		Assert.Equal(0, c.data.nootrop);
		Assert.Equal(0, order.timer);
		Assert.Equal(string.Format(Sim.Text(69), Sim.Text(98)), c.helpText[1]);
	}

	[Fact]
	public void ADeliveryRunsWhileAwayAndComesThroughTheDoorWithAMoodBonus()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[0].order = true;
		// The 43200-second timer and a restart 13 hours back (46800 seconds) finish the order
		// while away. The item is only delivered once the door is opened.
		c.data.shop[0].items[0].timer = 43200;
		c = Restart(13);
		Assert.Equal(0, c.data.shop[0].items[0].timer);
		double mood = c.player.states[2].current;
		Sim.Do("tap Door");
		Assert.Equal("open", c.door.a.playing);
		Sim.Run(1);
		Assert.True(c.data.shop[0].items[0].stat && !c.data.shop[0].items[0].order);
		Assert.True(c.pillowArm.activeSelf);
		Assert.Contains(string.Format(Sim.Text(192), Sim.Text(16), "5%"), c.helpText[1]);
		// The 5% bonus adds 5 × 2592 to current mood, with up to 100 less allowed for what drained
		// in the meantime.
		Assert.InRange(c.player.states[2].current, mood + 5 * 2592 - 100, mood + 5 * 2592);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void EachKindOfGoodsArrivesInItsPlace()
	{
		Cont c = Sim.Play();
		// These group and item pairs each start their own handling on delivery: poster placement
		// (cPoster 0), figure placement (cFigure 2), the computer in use (cUse 2) and the aquarium
		// shown.
		foreach (int[] g in new[] { new[] { 1, 0 }, new[] { 2, 1 }, new[] { 3, 2 }, new[] { 4, 0 } })
			c.data.shop[g[0]].items[g[1]].order = true;
		Sim.Do("tap Door");
		Assert.Equal(0, c.cPoster);
		Assert.Equal(2, c.cFigure);
		Assert.Equal(2, c.data.shop[2].cUse);
		Assert.True(c.aquarium.activeSelf);
	}

	[Fact]
	public void TheAquariumCardOrdersItAndThenShowsItsStatus()
	{
		Cont c = Sim.Play();
		c.data.money = 20000;
		Shop();
		Sim.Do("swipe -550");
		Card("shop_aquarium");
		// The aquarium card asks through an action event, and its first answer places the order.
		Sim.Do("press " + c.actionEvents[2].@event.answer[0].name);
		Assert.True(c.data.shop[4].items[0].order);
		Assert.Equal(Sim.Text(109), c.helpText[0]);
		Sim.Do("press OK", "wait 1");
		Card("shop_aquarium");
		Sim.Do("press " + Sim.Text(132));
		Assert.Equal(c.pc.OrderText(230, (float)c.data.shop[4].items[0].timer), c.helpText[1]);
	}

	[Fact]
	public void BackAndTheBackKeyCloseOneLevelAtATime()
	{
		Cont c = Sim.Play();
		Shop();
		Card("shop_pillows");
		Card("pillow0");
		// Both the back command and the Back button close one level at a time: item view to group,
		// group to list, Ordered to list, and finally the shop itself.
		Sim.Do("back");
		Assert.True(Sim.Shows(Sim.Text(119)) && !Sim.Shows(Sim.Text(129)));
		Sim.Do("press Back");
		Assert.True(Sim.Shows(Sim.Text(113)));
		Sim.Do("press Ordered", "back");
		Assert.True(Sim.Shows(Sim.Text(113)));
		Sim.Do("back", "wait 1");
		Assert.False(c.shop);
	}

	[Fact]
	public void TheCheatSequenceOpensTheCheatsAndAWrongPressBreaksIt()
	{
		Cont c = Sim.Play();
		Shop();
		// The first sequence has one Owned press too many and fails. The second is the right one,
		// and its final R opens the Cheats panel.
		Press("OOROOOROROR" + "R");
		Assert.False(Sim.Shows("Cheats:"));
		Press("OOROOROROR" + "R");
		Assert.True(Sim.Shows("Cheats:"));
		int money = c.data.money;
		int time = c.cTime;
		// MoneyCheat adds 500, and ChangeDay flips cTime between 0 and 1.
		Sim.Do("press MoneyCheat", "press ChangeDay");
		Assert.Equal(money + 500, c.data.money);
		Assert.Equal(1 - time, c.cTime);
		c.data.shop[1].items[0].order = true;
		c.data.shop[1].items[0].timer = 86400;
		c.data.lastEventDay = DateTime.Now.DayOfYear;
		// PlusDayCheat reloads the game, so Cont.use is read again. The order's 86400 seconds drop
		// to at most a minute, and today's event was marked seen first so that none opens.
		Sim.Do("press PlusDayCheat", "wait 0.5");
		c = Cont.use;
		Assert.InRange(c.data.shop[1].items[0].timer, 0, 60);
		c.ResetText();
		Sim.Run(0.1f);
		Shop();
		Press("OOROOROROR" + "R");
		// Kill reloads as well, and the new Cont's player is dead.
		Sim.Do("press Kill", "wait 0.5");
		Assert.True(Cont.use.player.dead);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void APosterIsPlacedMovedRemovedAndBackRestoresIt()
	{
		Cont c = Sim.Play();
		c.data.shop[1].items[2].stat = true;
		// Slot values are the item index plus one, with 0 meaning empty, so slot 0 holds poster
		// item 0 once PosterReset draws it.
		c.data.posters[0] = 1;
		c.PosterReset();
		Shop();
		Sim.Do("press Owned");
		Card("poster2");
		// Using poster2 starts placement. cPoster becomes its index, every slot is shown, and text
		// 174 asks for a slot.
		Sim.Do("press Use");
		Assert.Equal(2, c.cPoster);
		Assert.True(c.posters.All(p => p.active) && Sim.Shows(Sim.Text(174)));
		Sim.Do("tap PosterSlot1");
		// Tapping slot 1 previews poster2 there without touching slot 0, and OK then saves 3 into
		// data.posters[1].
		Assert.Equal("poster2", Tex(c.posters[1].r));
		Assert.Equal("poster0", Tex(c.posters[0].r));
		Sim.Do("press OK");
		Assert.Equal(3, c.data.posters[1]);
		c = Restart(0);
		Assert.Equal("poster2", Tex(c.posters[1].r));
		// Holding a filled slot for 1.2 seconds picks its poster up again. Tapping another slot
		// and then Back cancels, which leaves the poster in slot 1 and slot 3 empty.
		Sim.Do("hold PosterSlot1 1.2");
		Assert.Equal(2, c.cPoster);
		Sim.Do("tap PosterSlot3", "press Back");
		Assert.Equal(-1, c.cPoster);
		Assert.Equal("poster2", Tex(c.posters[1].r));
		Assert.Null(Tex(c.posters[3].r));
		// Remove on the held slot empties it both in the data and in the scene.
		Sim.Do("hold PosterSlot1 1.2", "press Remove");
		Assert.Equal(0, c.data.posters[1]);
		Assert.Null(Tex(c.posters[1].r));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AFigurePlacedAfterAPosterIsKept()
	{
		Cont c = Sim.Play();
		c.data.shop[1].items[0].stat = true;
		Shop();
		Sim.Do("press Owned");
		Card("poster0");
		Sim.Do("press Use", "tap PosterSlot0", "press OK");
		Shop();
		Sim.Do("press Owned");
		Card("robot");
		Sim.Do("press Use", "press arrow_right", "press OK");
		// The figure must not overwrite the poster. Moved one place right, the robot is saved as 1
		// in figure slot 1.
		Assert.Equal(new[] { 0, 1, 0, 0, 0 }, c.data.figures);
	}

	[Fact]
	public void AFigureIsPlacedWithTheArrowsRemovedAndBackRestoresIt()
	{
		Cont c = Sim.Play();
		Shop();
		Sim.Do("press Owned");
		Card("robot");
		Sim.Do("press Use");
		// Using the robot starts at figure slot 0, with the camera at its custom view and the
		// slot's camera-facing component on.
		Assert.Equal(0, c.cFigure);
		Assert.True(CameraCont.use.custom == new Vector3(-4, 1, -11));
		Assert.Equal("robot", c.figures[0].r.sprite.name);
		Assert.True(c.figures[0].cm.enabled);
		// The right arrow moves the figure on and clears slot 0. OK saves it in slot 1 and returns
		// the camera to normal.
		Sim.Do("press arrow_right");
		Assert.Null(c.figures[0].r.sprite);
		Sim.Do("press OK");
		Assert.Equal(1, c.data.figures[1]);
		Assert.True(CameraCont.use.custom == Vector3.zero);
		c = Restart(0);
		Assert.Equal("robot", c.figures[1].r.sprite.name);
		// FiguresMode(0) enters placement directly. Moving left and then pressing Back restores
		// slot 1 and leaves slot 0 empty.
		c.FiguresMode(0);
		Sim.Do("wait 0.1", "press arrow_left", "press Back");
		Assert.Equal("robot", c.figures[1].r.sprite.name);
		Assert.Null(c.figures[0].r.sprite);
		Assert.True(CameraCont.use.custom == Vector3.zero);
		c.FiguresMode(0);
		// Remove clears both the saved slot and its sprite.
		Sim.Do("wait 0.1", "press Remove");
		Assert.Equal(0, c.data.figures[1]);
		Assert.Null(c.figures[1].r.sprite);
		Assert.Equal(0, Host.exceptions);
	}
}
