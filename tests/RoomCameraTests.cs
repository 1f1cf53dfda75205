/*
 * Drives the room and the camera through Sim commands: walking, bed and pillows, lamps, window,
 * clock, day and night, camera moves and a few helpers. StartAt restarts on the same save with a
 * chosen day of year and hour. It does this by adding a Date component to the Main scene, which
 * overwrites the clock as the scene wakes. The date saved as now means no time counts as away.
 * Restart reloads with the save's date moved back, so the hours in between are applied as time
 * away.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The room (walking, bed, pillows, lamps, window, clock, day and night) and the camera.
public class RoomCameraTests : IDisposable
{
	/// <summary>
	/// xUnit disposes each test's instance after it runs, so an orientation a test changed is set
	/// back to landscape before the next test.
	/// </summary>
	public void Dispose() { Screen.orientation = ScreenOrientation.LandscapeLeft; }

	// Sets the clock's day of year and hour as the Main scene wakes (the machine's clock is read first).
	class Date : MonoBehaviour
	{
		/// <summary>
		/// This is set only while StartAt loads the scene and cleared afterwards, so later loads
		/// keep the machine's clock.
		/// </summary>
		public static int[] at;
		/// <summary>
		/// Overwrites entries 1 and 2 of the clock array with the chosen day and hour.
		/// </summary>
		void Awake() { if (at != null) { TimeCont.use.time[1] = at[0]; TimeCont.use.time[2] = at[1]; } }
	}

	static Cont StartAt(int day, int hour)
	{
		Sim.Do("quit");
		DateTime d = DateTime.Now;
		// Writing the current time as the save date means no time counts as spent away.
		PlayerPrefs.SetString("date", d.Year + ";" + d.DayOfYear + ";" + d.Hour + ";" + d.Minute + ";" + d.Second + ";");
		Program.Start(Sim.prefs);
		Date.at = new[] { day, hour };
		// Each load of Main adds a Date object, whose Awake applies the day and hour while at is
		// set.
		Host.AddScene("Main", () => new GameObject("Date").AddComponent<Date>());
		Sim.Run(1.5f);
		Date.at = null;
		// Any window open after the start, such as the daily gift, is dismissed.
		if (Cont.use.helpText[0] != "") Sim.Do("press OK");
		return Cont.use;
	}

	// Restarts on the same save with no daily event in the way.
	static void Restart(double hoursBack)
	{
		Cont.use.data.lastEventDay = DateTime.Now.DayOfYear;
		Sim.Restart(hoursBack);
		if (Cont.use.helpText[0] != "") Sim.Do("press OK");
	}

	static Transform Find(string name) { return GameObject.Find(name).transform; }

	static string Tex(string name) { return Find(name).GetComponent<Renderer>().material.mainTexture.name; }

	static float[] Rates(Player p) { return Array.ConvertAll(p.states, s => s.coof); }

	[Fact]
	public void WalkingGoesToTheTapInsideTheRoomTurnedItsWayButNotWhileAWindowIsOpen()
	{
		Cont c = Sim.Play();
		// A tap at x 6 ends at x 4, so the walk stops at the room's limit. The scale's x turns to
		// −1 to face that way, and walking back left flips it to 1.
		Sim.Do("tap Floor 6 -6", "wait 2");
		Assert.Equal(new Vector3(4, 0.97f, -6), c.player.transform.position);
		Assert.Equal(-1, c.player.transform.localScale.x);
		Sim.Do("tap Floor -1 -6", "wait 2");
		Assert.Equal(1, c.player.transform.localScale.x);
		// While the clock window is open, a floor tap is ignored and the person stays at x −1.
		Sim.Do("tap Clock", "tap Floor 3 -6", "wait 2");
		Assert.Equal(-1, c.player.transform.position.x, 3);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheBedLaysThePersonDownSleepsAndKeepsItsLampOn()
	{
		Cont c = Sim.Play();
		Sim.Do("tap Bed", "wait 2");
		Assert.Equal(3, c.player.cAction);
		float vigor = c.player.states[1].coof;
		Sim.Do("press Sleep");
		// Sleeping sets need 1's rate to −5 times its awake value.
		Assert.Equal(-5 * vigor, c.player.states[1].coof);
		Assert.Equal(3, c.player.cAction2);
		Sim.Do("tap Bed", "press Bedside lamp");
		// The bedside lamp's lampStat[0], its light object, its green button and the sleep action
		// all survive a restart an hour back.
		Assert.True(c.data.lampStat[0] && Find("BedsideLamp").GetComponent<lamp>().ib.activeSelf);
		Assert.Equal(Color.green, c.bed.co.actions[2].textColor);
		Restart(1);
		Assert.True(Find("BedsideLamp").GetComponent<lamp>().ib.activeSelf);
		Assert.Equal(Color.green, Cont.use.bed.co.actions[2].textColor);
		Assert.Equal(3, Cont.use.player.cAction2);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void SleepWithAndWithoutAPillowRestoresEveryRateOnWaking()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[2].stat = true;
		foreach (int pillow in new[] { 0, 3 })
		{
			c.data.pillow = pillow;
			float[] awake = Rates(c.player);
			Sim.Do("tap Bed", "wait 2", "press Sleep");
			// Pillow 0 leaves need 2's rate unchanged, while pillow 3 sets it to −1.5 times the
			// awake rate. Walking off the bed must restore every rate.
			Assert.Equal(pillow == 0 ? awake[2] : -1.5f * awake[2], c.player.states[2].coof);
			Sim.Do("tap Floor 0 -6", "wait 2");
			Assert.Equal(awake, Rates(c.player));
		}
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void APillowRemovedInSleepLeavesEveryRateAsAwakeOnWaking()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[0].stat = true;
		c.data.pillow = 1;
		float[] awake = Rates(c.player);
		// Taking the pillow off mid-sleep and then waking must still leave every rate as it was
		// while awake.
		Sim.Do("tap Bed", "wait 2", "press Sleep", "tap Bed", "press Pillow", "press Remove", "tap Floor 0 -6", "wait 2");
		Assert.Equal(awake, Rates(c.player));
	}

	[Fact]
	public void APillowFlipsAfterADayOfSleepOnItAlsoWhileAwayAndComesOff()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[0].stat = true;
		c.data.pillow = 1;
		c.PillowReset();
		Sim.Do("tap Bed", "wait 2", "press <", "press Flip");
		// Flipping a fresh pillow is refused with a one-day message.
		Assert.Equal(Sim.Text(104) + " 1 day.", c.helpText[1]);
		Sim.Do("press OK", "tap Bed", "press Sleep");
		// Twenty-five hours back is 90000 seconds on the pillow, counted while away, so Flip is
		// then enabled and shows the back texture.
		Restart(25);
		c = Cont.use;
		Assert.InRange(c.data.pillowTimer[0], 90000, 90100);
		Sim.Do("tap Bed", "press <");
		Assert.True(c.bed.co.actions[0].actions[0].enabled);
		Sim.Do("press Flip");
		Assert.Equal("pillow0_back", Tex("BedPillow"));
		Sim.Do("tap Bed", "press <", "press Remove");
		Assert.Equal(0, c.data.pillow);
		Assert.Null(GameObject.Find("BedPillow"));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ADeliveredPillowIsCarriedToTheBedAndASparePillowSwapsIn()
	{
		Cont c = Sim.Play();
		c.data.shop[0].items[0].stat = true;
		c.data.shop[0].items[1].order = true;
		// A delivered pillow is carried with the arms hidden until the bed is reached. It then
		// becomes the bed pillow and the old one goes to a spare place. The pillows menu swaps
		// them back.
		Sim.Do("tap Door", "wait 2", "press OK");
		Assert.Equal("pillow1", Tex("PillowInArms"));
		Assert.False(c.player.arm[0].activeSelf || c.player.arm[1].activeSelf);
		Sim.Do("tap Bed", "wait 2");
		Assert.False(c.pillowArm.activeSelf);
		Assert.True(c.player.arm[0].activeSelf && c.player.arm[1].activeSelf);
		Assert.Equal("pillow1", Tex("BedPillow"));
		Assert.Equal("pillow0", Tex("SparePillow1"));
		Sim.Do("tap Pillows", "press " + Sim.Text(118));
		Assert.Equal(1, c.data.pillow);
		Assert.Equal("pillow0", Tex("BedPillow"));
		Assert.Equal("pillow1", Tex("SparePillow1"));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheMainLampLightsTheNightAndWithoutItTheDarkOffersNightVisionAndLight()
	{
		Sim.Play("Alice", 12);
		// Day 20 at 2 o'clock is night (cTime 1) with the main lamp off, and need 1's rate is
		// 1.25. Text 175 turns on green night vision. Text 176 lights the lamp, which sets the
		// rate to 1 and removes night vision.
		Cont c = StartAt(20, 2);
		Assert.Equal(1, c.cTime);
		Assert.False(c.data.lamp);
		Assert.Equal(1.25f, c.player.states[1].coof);
		Sim.Do("press " + Sim.Text(175));
		Assert.True(((Behaviour)c.nightVision).enabled && c.nightVisionLight.enabled);
		Assert.Equal(new Color(0, 1, 0), c.currectColor);
		Sim.Do("press " + Sim.Text(176));
		Assert.True(c.data.lamp && c.lTurn.lightObj.activeSelf && c.lTurn.lampMesh.activeSelf);
		Assert.Equal(1, c.player.states[1].coof);
		Assert.False(Sim.Shows(Sim.Text(175)) || c.nightVisionLight.enabled);
		// The lamp stays lit after a restart, and tapping it turns it off.
		c = StartAt(20, 2);
		Assert.True(c.lTurn.lightObj.activeSelf);
		Sim.Do("tap Lamp");
		Assert.False(c.data.lamp || c.lTurn.lightObj.activeSelf || c.lTurn.lampMesh.activeSelf);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheWindowCurtainsSetTheDaylight()
	{
		Sim.Play();
		// Day 200 at noon with the curtains closed counts as dark. Opening the window shrinks the
		// curtain to 0.15 and sets the day light and ambient, and closing it dims both again.
		Cont c = StartAt(200, 12);
		Transform curtain = Find("Curtain");
		Assert.True(c.sleepStat);
		Assert.Equal(1, curtain.localScale.x);
		Sim.Do("tap Window", "wait 1");
		Assert.True(c.data.windowOpen && !c.sleepStat);
		Assert.Equal(0.15f, curtain.localScale.x);
		Assert.Equal(1.2f, c.times[0].lights[0].intensity, 3);
		Assert.Equal(c.times[0].dirLight.r, RenderSettings.ambientLight.r, 2);
		Assert.Equal(1, c.player.states[1].coof);
		Sim.Do("tap Window", "wait 1");
		Assert.Equal(new Color(0.45f, 0.45f, 0.5f).b, RenderSettings.ambientLight.b, 2);
		Assert.Equal(0.435f, c.times[0].lights[0].intensity, 3);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheClockShowsTheTimeAndGreetsEarthDayInRussian()
	{
		Sim.Play();
		StartAt(112, 9);
		int[] t = TimeCont.use.time;
		// The hour hand's angle is seconds since midnight / 120 + 90. At 09:00:00 that is 32400 /
		// 120 + 90 = 360, which is compared with the hand's z plus 360.
		Assert.Equal((t[2] * 3600 + t[3] * 60 + t[4]) / 120f + 90, Find("HourHand").eulerAngles.z + 360, 1);
		Assert.Equal("earth", Tex("Clock"));
		Sim.Do("tap Clock");
		Assert.Matches("^" + Sim.Text(64) + @" 09:\d\d:\d\d$", Cont.use.helpText[1]);
		// Changing the language preference and resetting the path makes the clock text end with
		// the Russian greeting. The key is deleted afterwards so other tests get the default
		// language.
		PlayerPrefs.SetString("lang", "Русский");
		Localization.use.ResetPath();
		Sim.Do("press OK", "tap Clock");
		Assert.EndsWith("\nС Днем Земли!", Cont.use.helpText[1]);
		PlayerPrefs.DeleteKey("lang");
		Localization.use.ResetPath();
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void DayAndNightFollowTheSeasonAndTheDate()
	{
		Sim.Play();
		// Day 303 at 2 o'clock shows the night scene: moon and stars but no sun, the night window
		// and ambient, clouds that scroll within a second, and the first special object.
		Cont c = StartAt(303, 2);
		Assert.Equal(1, c.cTime);
		Assert.True(GameObject.Find("Moon") != null && GameObject.Find("Stars") != null && GameObject.Find("Sun") == null);
		Assert.Equal("window_night", c.windowRenderer.material.name);
		Assert.Equal(c.times[1].dirLight, RenderSettings.ambientLight);
		Assert.Equal("clouds", Tex("Clouds"));
		Assert.True(c.specialObjects[0].activeSelf && !c.specialObjects[1].activeSelf);
		Sim.Run(1);
		Assert.True(c.cloud.material.mainTextureOffset.x > 0);
		// Day 172 at 23 is night, and day 200 at 20 is still day.
		Assert.Equal(1, StartAt(172, 23).cTime);
		c = StartAt(200, 20);
		Assert.Equal(0, c.cTime);
		Assert.Null(GameObject.Find("Clouds"));
		// ChangeDay while awake turns the main lamp on, but after falling asleep it leaves the
		// lamp off.
		c.ChangeDay();
		Assert.True(c.lTurn.lightObj.activeSelf);
		// Day 1 at noon uses the winter window, snow and the second special object.
		c = StartAt(1, 12);
		Assert.Equal(0, c.cTime);
		Assert.True(GameObject.Find("Sun") != null && GameObject.Find("DaySky") != null);
		Assert.Equal("window_winter", c.times[0].winMaterial.mainTexture.name);
		Assert.Equal("snow", Tex("Clouds"));
		Assert.True(c.specialObjects[1].activeSelf && !c.specialObjects[0].activeSelf);
		Sim.Do("tap Bed", "wait 2", "press Sleep");
		c.ChangeDay();
		Assert.False(c.lTurn.lightObj.activeSelf);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void GetSleepStatCountsDarkness()
	{
		Cont c = Sim.Play();
		// Calls GetSleepStat and returns its result, so each case below reads as dark or not.
		Func<bool> dark = () => { c.GetSleepStat(); return c.sleepStat; };
		c.data.lamp = false;
		c.cTime = 0;
		c.data.windowOpen = false;
		// Without the main lamp, a day with the window closed is dark and one with it open is
		// light. Night is dark whatever the window does, and the main lamp lights it.
		Assert.True(dark());
		c.data.windowOpen = true;
		Assert.False(dark());
		c.cTime = 1;
		Assert.True(dark());
		c.data.lamp = true;
		Assert.False(dark());
		c.data.lamp = false;
		// A near lamp counts only at its own place: the desk lamp at the PC (cAction 2) and the
		// bedside lamp in bed (cAction 3).
		c.data.lampStat[1] = true;
		c.player.cAction = 3;
		Assert.True(dark());
		c.data.lampStat[0] = true;
		Assert.False(dark());
		c.player.cAction = 2;
		Assert.False(dark());
		c.data.lampStat[1] = false;
		Assert.True(dark());
	}

	[Fact]
	public void TheLampSwingsInfoOpensAndTheBypassKeepsItsCorner()
	{
		Cont c = Sim.Play();
		// A second tap plays hitLamp, which returns to the lamp animation within 2.5 seconds.
		Sim.Do("tap Lamp", "tap Lamp");
		Animation a = Find("Lamp").GetComponent<Animation>();
		Assert.Equal("hitLamp", a.playing);
		Sim.Run(2.5f);
		Assert.Equal("lamp", a.playing);
		Sim.Do("tap Bookshelf");
		Assert.Equal(new[] { Sim.Text(357), Sim.Text(358) }, c.helpText);
		// For this tap behind the bookshelf, the route must keep to x ≤ −2 or z ≤ −4.
		Sim.Do("press OK", "tap Floor -1.5 -2.5", "wait 3");
		Vector3 p = c.player.transform.position;
		Assert.True(p.x <= -2 || p.z <= -4);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ThePortraitCameraCentresSwipesWithinItsLimitsAndEasesBack()
	{
		Cont c = Sim.Play();
		Transform cam = Camera.main.transform;
		Sim.Do("swipe -500");
		// In landscape, swipes do not move the camera.
		Assert.Equal(0, cam.position.x);
		c.ChangeOrientation(1);
		Sim.Do("swipe -200");
		// In portrait, a 200-pixel swipe moves the camera 200 × 7 / 720 ≈ 1.944.
		Assert.Equal(200 * 7f / 720, cam.position.x, 3);
		Host.Drag(new Vector2(600, 600));
		Program.Frame();
		Host.Drag(new Vector2(100, 600));
		Program.Frame();
		// Dragging beyond the edge goes past 2.5, and after the release the camera eases back to
		// its limit of 2.
		Assert.True(cam.position.x > 2.5f);
		Host.Release();
		Sim.Run(1);
		Assert.Equal(2, cam.position.x);
		// While a window is open, swipes are ignored.
		Sim.Do("tap Clock", "swipe 500");
		Assert.Equal(2, cam.position.x);
		Sim.Do("press OK", "tap PC", "wait 3", "press Work");
		Restart(0);
		// A save made while working restarts with the camera at the PC side, x −2.
		Assert.Equal(-2, Camera.main.transform.position.x);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void TheShopAndFigurePlacementMoveTheCameraAndBack()
	{
		Cont c = Sim.Play();
		Transform cam = Camera.main.transform;
		Sim.Do("tap PC", "wait 3", "press >", "press Shop");
		Assert.Equal(new Vector3(-2.475f, 0.63f, -5.11f), cam.position);
		Assert.True(c.shop);
		Sim.Do("press Back");
		Assert.Equal(new Vector3(0, 1.5f, -12.95f), cam.position);
		Assert.False(c.shop);
		c.ChangeOrientation(1);
		c.FiguresMode(0);
		Sim.Run(2);
		// In portrait, figure placement uses (−4, 1, −11), and OK returns to the portrait view at
		// x −2.
		Assert.Equal(new Vector3(-4, 1, -11), cam.position);
		Sim.Do("press OK", "wait 2");
		Assert.Equal(new Vector3(-2, 1.5f, -12.95f), cam.position);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void FiguresFaceTheCameraOnlyWhileShown()
	{
		Cont c = Sim.Play();
		c.data.figures[1] = 1;
		c.FiguresReset();
		Sim.Run(0.5f);
		Figure shown = c.figures[1], empty = c.figures[2];
		Assert.True(shown.cm.enabled);
		Assert.False(empty.cm.enabled);
		Vector3 look = Camera.main.transform.position - shown.transform.position;
		// The shown figure's forward axis points at the camera to within 0.001, while the empty
		// one keeps zero rotation.
		Assert.InRange(Vector3.Distance(look.normalized, shown.transform.rotation * new Vector3(0, 0, 1)), 0, 1e-3f);
		Assert.Equal(Vector3.zero, empty.transform.eulerAngles);
	}

	[Fact]
	public void TheFpsCounterShowsItsValueOrLogsItsError()
	{
		Sim.Play();
		Assert.True(Sim.Shows("FPS: 30"));
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		Console.SetError(log);
		// An empty sample array makes re-enabling fail. The error goes to the swapped
		// Console.Error, which is restored before the asserts, and the counter disables itself so
		// no FPS text is drawn.
		fps.use.fpss = new float[0];
		fps.use.enabled = false;
		fps.use.enabled = true;
		Console.SetError(err);
		Assert.Contains("FPS FAIL", log.ToString());
		Assert.False(fps.use.enabled);
		Sim.Run(0.5f);
		Assert.False(Sim.Shows("FPS"));
	}

	[Fact]
	public void TheSlideshowCyclesAndRestartsWithANewSet()
	{
		Cont c = Sim.Play();
		Sim.Do("tap PC", "wait 3", "press Work");
		Material m = c.pc.ss[0].mat;
		string[] seen = new string[4];
		for (int i = 0; i < 4; i++)
		{
			seen[i] = m.mainTexture.name;
			Sim.Run(0.2f);
		}
		// Four samples 0.2 seconds apart during work see three different textures.
		Assert.Equal(3, new System.Collections.Generic.HashSet<string>(seen).Count);
		// Internet starts on page0, holds it for at least a second, and has switched to page1 by
		// 1.6 seconds.
		c.pc.Internet();
		Assert.Equal("page0", m.mainTexture.name);
		Sim.Run(1);
		Assert.Equal("page0", m.mainTexture.name);
		Sim.Run(0.6f);
		Assert.Equal("page1", m.mainTexture.name);
	}

	[Fact]
	public void CustomPosMovesAndTurnsTheCameraAndCryptRoundTrips()
	{
		Cont c = Sim.Play();
		Transform cam = Camera.main.transform;
		// The camera moves from z −12.95 toward −8. A quarter second in, it is between −11 and −9,
		// and after 1.25 seconds it has arrived with the given angles.
		CameraCont.use.CustomPos(new Vector3(1, 2, -8), new Vector3(10, 20, 0));
		Sim.Run(0.25f);
		Assert.InRange(cam.position.z, -11, -9);
		Sim.Run(1);
		Assert.Equal(new Vector3(1, 2, -8), cam.position);
		Assert.Equal(new Vector3(10, 20, 0), cam.eulerAngles);
		// Crypt changes the text, and Decrypt returns the original.
		string secret = c.Crypt("Alice;42");
		Assert.NotEqual("Alice;42", secret);
		Assert.Equal("Alice;42", c.Decrypt(secret));
		Assert.Equal(0, Host.exceptions);
	}
}
