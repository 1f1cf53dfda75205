/*
 * These tests drive the game through the Sim helpers and assert on whatever instance Cont.use
 * holds at that moment, including its data, help texts and the Host.exceptions counter. Tests that
 * call Store.Pay wrap their work in Store.Forget before and after, so paid state does not carry
 * into the next test. Several grants arrive through a reload: Cont.use becomes a new instance and
 * the result is read from it, never from the one captured earlier. The cat tests seed the random
 * generator and step single frames to check its movement.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

// The store (unpaid but for the tests' own Store.Pay), restore, ads, and the cat.
public class StoreCatTests
{
	/// <summary>
	/// Reads through Cont.use on every call, so it still finds the answer after a reload has
	/// replaced the controller.
	/// </summary>
	static ChildEvent Answer(int e, int a) { return Cont.use.actionEvents[e].@event.answer[a]; }

	// The save dies on load: an hour away with satiety nearly empty.
	static void Die()
	{
		Cont.use.player.states[0].current = 100;
		Sim.Restart(1);
		Sim.Run(1);
		// Callers must reread Cont.use after this, because the restart replaces the instance.
		Assert.True(Cont.use.player.dead);
	}

	// The purchase count of each product, kept at every fourth digit of "assembly-info".
	static string Counts()
	{
		string s = PlayerPrefs.GetString("assembly-info"), counts = "";
		// Takes characters 0, 4, 8 and so on: "1xyz0xyz1" gives "101". The string later expected
		// has eleven digits, and four of them are 1 after four Store.Pay calls.
		for (int i = 0; i < s.Length; i += 4) counts += s[i];
		return counts;
	}

	[Fact]
	public void TheStoreTitlesAndPricesNameTheSellingAnswers()
	{
		Sim.Play();
		// Each selling answer is its text entry followed directly by the price in parentheses,
		// with no space between them.
		Assert.Equal(Sim.Text(291) + "($0.99)", Answer(3, 0).name);
		Assert.Equal(Sim.Text(293) + "($4.99)", Answer(4, 1).name);
		Assert.Equal(Sim.Text(300) + "($1.99)", Answer(5, 1).name);
		Assert.Equal(Sim.Text(296) + "($2.99)", Answer(7, 0).name);
		Assert.Equal(Sim.Text(298) + "($9.99)", Answer(9, 1).name);
		Assert.False(Answer(5, 1).hide);
		// 5 000 ₽ for the price of 2 000 ₽ hides the 2 000 ₽ answer; Android drops "(app)".
		Store.catalogue["money_5000"] = new[] { "5 000 ₽ (Life)", "$1.99" };
		// Reinitialising makes the purchaser read the changed catalogue entry, and the short run
		// lets the answers update before the checks.
		Purchaser.use.InitializePurchasing(true);
		Sim.Run(0.2f);
		Assert.True(Answer(5, 1).hide);
		Assert.False(Answer(5, 2).hide);
		// The parenthesised part of the catalogue title is replaced by the price.
		Assert.Equal("5 000 ₽ ($1.99)", Answer(5, 2).name);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void BuyingAnswersUnpaidAndGrantsNothing()
	{
		Cont c = Sim.Play();
		// No Store.Pay came before this press, so the purchase is declined and the second help
		// line shows the reason.
		Sim.Do("press Menu", "press Bonuses", "press Money", "press " + Answer(5, 3).name);
		Assert.Equal(Sim.Text(65), c.helpText[0]);
		Assert.Equal("Reason: PaymentDeclined", c.helpText[1]);
		Sim.Do("press OK", "press Cat");
		// Clearing the private store field through reflection sends the next purchase down the
		// path with no store, which shows a different message.
		typeof(Purchaser).GetField("store", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Purchaser.use, null);
		Sim.Do("press " + Answer(7, 0).name);
		Assert.Equal("不允许氪金哦~", c.helpText[1]);
		// The same instance means no reload happened. Money stays at the starting 200 and every
		// product's save count stays at 0.
		Assert.Same(c, Cont.use);
		Assert.Equal(200, c.data.money);
		Assert.False(c.data.cat);
		Assert.All(Purchaser.use.products, p => Assert.Equal(0, p.save));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void PaidProductsAreGrantedAfterTheReloadAndAgainOnAFreshStart()
	{
		Store.Forget();
		try
		{
			Cont c = Sim.Play();
			Store.Pay("money_15000");
			// Six seconds leaves time for the reload, so the grant is read from the new Cont.use.
			Sim.Run(6);
			Assert.NotSame(c, Cont.use);
			Assert.Equal(15200, Cont.use.data.money);
			Assert.Equal(Sim.Text(172), Cont.use.helpText[0]);
			Assert.Equal(Sim.Text(173), Cont.use.helpText[1]);
			Sim.Do("press OK");
			Store.Pay("nootropics_10");
			Sim.Run(2);
			Assert.Equal(10, Cont.use.data.nootrop);
			Assert.Equal(Sim.Text(187), Cont.use.helpText[1]);
			Sim.Do("press OK");
			Store.Pay("cat");
			Sim.Run(2);
			Assert.True(Cont.use.catObject.gameObject.activeSelf);
			Assert.Equal(Sim.Text(183), Cont.use.data.catName);
			Assert.Equal(Sim.Text(200), Cont.use.helpText[1]);
			// Once the cat is owned, its selling answer shows a different text.
			Assert.Equal(Sim.Text(86), Answer(7, 0).name);
			Sim.Do("press OK");
			// The speed hour reloads only when the app comes back from the store.
			Store.Pay("speed_hour");
			Sim.Run(1);
			Assert.Equal(0, Cont.use.data.speedTime);
			// Pausing and then resuming is what delivers this grant. The range allows for seconds
			// already ticking away.
			Sim.Do("pause", "resume");
			Assert.InRange(Cont.use.data.speedTime, 3590, 3600);
			Assert.Equal(Sim.Text(177), Cont.use.helpText[0]);
			Assert.Equal("10110100000", Counts());
			// Pressing the same entry twice and then running six seconds starts a fresh game with
			// the same store state.
			Sim.Do("press OK", "press Menu", "press " + Sim.Text(12), "press " + Sim.Text(12));
			Sim.Run(6);
			Cont n = Cont.use;
			Assert.Equal(Sim.Text(282), n.helpText[1]);
			// The fresh start adds 25 on top of the starting 200 and the 15 000 that was bought.
			Assert.Equal(200 + 15000 + 25, n.data.money);
			Assert.Equal(10, n.data.nootrop);
			Assert.True(n.data.cat);
			Assert.True(n.data.speedTime > 3500);
			Assert.Equal(0, Host.exceptions);
		}
		finally { Store.Forget(); }
	}

	[Fact]
	public void PaidRevivalAndImmortalityBringTheDeadBack()
	{
		Store.Forget();
		try
		{
			// Revival leaves 500 of these 1000.
			Sim.Play().data.money = 1000;
			Die();
			Store.Pay("revival");
			Sim.Run(4);
			Assert.False(Cont.use.player.dead);
			Assert.Equal(500, Cont.use.data.money);
			Assert.Equal(Sim.Text(206), Cont.use.helpText[0]);
			Sim.Do("press OK");
			Die();
			Store.Pay("immortality");
			Sim.Run(2);
			Assert.True(Cont.use.data.infRevive);
			// With infRevive set, this press revives without another payment.
			Sim.Do("press " + Sim.Text(13));
			Sim.Run(2);
			Assert.False(Cont.use.player.dead);
			Assert.Equal(Sim.Text(206), Cont.use.helpText[0]);
			Assert.Equal(0, Host.exceptions);
		}
		finally { Store.Forget(); }
	}

	[Fact]
	public void AnUnknownProductIsAnErrorAndCountsNothing()
	{
		Cont c = Sim.Play();
		PurchaseEventArgs e = new PurchaseEventArgs();
		e.purchasedProduct = new Product();
		e.purchasedProduct.definition.id = "unknown";
		// Complete is returned even for an id the purchaser does not know. The error shows only in
		// the help text.
		Assert.Equal(PurchaseProcessingResult.Complete, Purchaser.use.ProcessPurchase(e));
		Sim.Run(1);
		Assert.Same(c, Cont.use);
		Assert.Equal("ProcessFAIL: Product: 'unknown'", c.helpText[1]);
		Assert.All(Purchaser.use.products, p => Assert.Equal(0, p.save));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void RestoreOnAnIPhoneGivesBackTheCatAndRevives()
	{
		Store.Forget();
		// Restore is tested on the iPhone platform. The finally block sets it back to Android for
		// the other tests.
		Application.platform = RuntimePlatform.IPhonePlayer;
		try
		{
			Cont c = Sim.Play();
			Sim.Do("press Menu", "press Bonuses", "press " + Sim.Text(197));
			Assert.Equal(Sim.Text(198), c.helpText[0]);
			Assert.False(c.data.cat);
			Assert.False(c.data.infRevive);
			Store.Pay("cat");
			Sim.Run(2);
			Store.Pay("immortality");
			Sim.Run(2);
			// Another phone: a new game, the same store account.
			c = Sim.Play();
			Assert.False(c.data.cat);
			Sim.Do("press Menu", "press Bonuses", "press " + Sim.Text(197));
			Assert.True(c.catObject.gameObject.activeSelf);
			Assert.Equal("Purshase restored.", c.helpText[1]);
			Die();
			// Sends the restore message with 1 to take the revival branch directly on the dead
			// save.
			Cont.use.SendMessage("RestorePurchase", 1);
			Sim.Run(2);
			Assert.False(Cont.use.player.dead);
			Assert.Equal(Sim.Text(206), Cont.use.helpText[0]);
			Assert.Equal(0, Host.exceptions);
		}
		finally
		{
			Store.Forget();
			Application.platform = RuntimePlatform.Android;
		}
	}

	[Fact]
	public void AdsStartAndTheCoffeeCheatGrantsThroughShowAd()
	{
		// Clearing the id checks that Play sets it again.
		Advertisement.gameId = null;
		Cont c = Sim.Play();
		Assert.Equal("YOUR_GAME_ID", Advertisement.gameId);
		Sim.Do("tap PC", "wait 3", "press Leisure", "press Shop", "wait 1");
		// Eleven presses of the two entries in this fixed order, followed by Coffee, grant the
		// speed hour through ShowAd and a reload.
		foreach (char b in "OOROORORORR") Sim.Do("press " + Sim.Text(b == 'O' ? 131 : 132));
		Sim.Do("press Coffee");
		Sim.Run(2);
		Assert.NotSame(c, Cont.use);
		Assert.InRange(Cont.use.data.speedTime, 3590, 3600);
		Assert.Equal(Sim.Text(177), Cont.use.helpText[0]);
		Assert.Equal(0, Host.exceptions);
	}

	// A save with a cat (its random choices seeded).
	static cat Cat()
	{
		// A fixed seed makes the cat's random choices repeat from run to run.
		UnityEngine.Random.generator = new System.Random(7);
		Sim.Play().data.cat = true;
		// The restart reloads the save so the cat is spawned.
		Sim.Restart();
		Assert.True(Cont.use.catObject.gameObject.activeSelf);
		return Cont.use.catObject;
	}

	[Fact]
	public void TheCatWandersIdlesRunsOffAndSitsByDepth()
	{
		cat k = Cat();
		Animation a = k.a;
		Transform p = Cont.use.player.transform;
		// At z -9 the player stands behind the cat's area.
		p.position = new Vector3(0, 0.97f, -9);
		bool walked = false, idled = false;
		Vector3 last = k.transform.position;
		for (int i = 0; i < 600; i++)
		{
			Program.Frame();
			Vector3 now = k.transform.position;
			// The cat stays inside x from -3 to 3 and z from -6 to -4, always at y -1.
			Assert.True(now.x >= -3 && now.x <= 3 && now.z >= -6 && now.z <= -4 && now.y == -1);
			float step = Vector3.Distance(now, last);
			if (step > 0)
			{
				Assert.Equal("walk", a.playing);
				// Per frame, a step is at most walk speed times 3 times the frame step. walked
				// records that at least one full step happened.
				Assert.InRange(step, 0, a["walk"].speed * 3 * Program.Step + 1e-4f);
				walked |= Mathf.Abs(step - a["walk"].speed * 3 * Program.Step) < 1e-4f;
				// The sprite faces by the sign of its scale: moving toward larger x gives -0.75.
				if (now.x != last.x) Assert.Equal(now.x > last.x ? -0.75f : 0.75f, k.transform.localScale.x);
			}
			idled |= a.playing == "sit" || a.playing == "lie";
			last = now;
		}
		Assert.True(walked && idled);
		// With the player behind the cat the order is -10, and with the player at z 0 it becomes
		// 10.
		Assert.Equal(-10, k.allSprite[0].sortingOrder);
		p.position = new Vector3(0, 0.97f, 0);
		Program.Frame();
		Assert.Equal(10, k.allSprite[0].sortingOrder);
		while (a.playing == "walk") Program.Frame();
		Vector3 spot = k.transform.position;
		// Putting the player on the cat's resting spot makes it run off at walk speed 4/3.
		p.position = new Vector3(spot.x, 0.97f, spot.z);
		Sim.Run(0.2f);
		Assert.Equal("walk", a.playing);
		Assert.Equal(4 / 3f, a["walk"].speed, 4);
		Assert.NotEqual(spot, k.transform.position);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheCatsMenuNamesPicksUpAndDropsIt()
	{
		cat k = Cat();
		Player p = Cont.use.player;
		// Keeps the mood coefficient so the checks can compare against it after pickup and after
		// drop.
		float mood = p.states[2].coof;
		Sim.Do("tap Cat", "press " + Sim.Text(91), "type Murka", "press OK", "tap Cat");
		Assert.Equal("Murka", Cont.use.data.catName);
		Assert.True(Sim.Shows("Murka:"));
		Sim.Do("press " + Sim.Text(89));
		Sim.Run(1);
		Assert.Equal(5, p.cAction);
		// Holding the cat multiplies the mood coefficient by -16, and dropping it restores the old
		// value.
		Assert.Equal(-16 * mood, p.states[2].coof);
		Assert.True(Sim.Shows(Sim.Text(183)));
		// While held, the cat sits at the player's position minus the staticPos of setting 5,
		// which matches cAction 5.
		Assert.Equal(p.transform.position - k.playerSettings[5].staticPos, k.transform.position);
		Assert.Equal("held", k.a.playing);
		// Tapping the floor at -2 -6 drops the cat back to y -1.
		Sim.Do("tap Floor -2 -6");
		Assert.Equal(mood, p.states[2].coof);
		Assert.Equal(-1, k.transform.position.y);
		Assert.NotEqual("held", k.a.playing);
		Assert.Equal(0, Host.exceptions);
	}
}
