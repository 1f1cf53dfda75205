/*
 * Drives a new game through the menu with presses and back or quit commands, checking settings,
 * stored prefs, shown texts and platform state, then tests account sync against a real server.
 * Server runs SyncServer.dll as a child process on a port Free picked, points Program.server at it
 * and restores the default on Dispose; tests also query it directly with Get. Because the game
 * waits on real HTTP requests, sync tests advance frames through Wait, which runs 0.1 s frames in
 * real time until a condition holds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class MenuSyncTests
{
	/// <summary>
	/// An hour of -1 keeps the machine's local hour.
	/// </summary>
	static Cont Menu(params string[] path) { return Menu(-1, path); }

	// Opens the menu entries of a new game, at this local hour (-1: the machine's).
	static Cont Menu(int hour, params string[] path)
	{
		Cont c = Sim.Play("Ann", hour);
		Sim.Do("press Menu");
		foreach (string p in path) Sim.Do("press " + p);
		return c;
	}

	// By day: the night tints the GUI.
	static bool Green(string text) { return Host.gui.Exists(e => e.kind == "button" && e.text == text && e.color == Color.green); }

	[Fact]
	public void BackOrMenuOpensTheMenuBackGoesUpAndClosesAWindow()
	{
		Cont c = Sim.Play();
		// Back from the game opens the menu; back in Settings goes up to the main menu, which
		// shows Text(90).
		Sim.Do("back", "press Settings", "back");
		Assert.True(c.menu && Sim.Shows(Sim.Text(90)));
		// Back from a window such as Statistics closes it and leaves the menu open; one more back
		// closes the menu.
		Sim.Do("back", "press Menu", "press Statistics", "back");
		Assert.True(c.menu && c.helpText[0] == "");
		Sim.Do("back");
		Assert.False(c.menu);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void SoundIsOnAtFirstAndTheEntryTurnsItOff()
	{
		Cont c = Menu(12, "Settings");
		Assert.True(c.a.isPlaying && Green("Sound"));
		Sim.Do("press Sound");
		Assert.False(c.a.isPlaying || Green("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ALanguageChosenReloadsTheGameInIt()
	{
		Menu("Settings", "Language");
		Assert.True(Sim.Shows("English") && Sim.Shows("Русский"));
		// Choosing a language stores it under "lang" and, a second later, reloads the game in it
		// with the save's name kept.
		Sim.Do("press Русский");
		Sim.Run(1);
		Assert.Equal("Русский", PlayerPrefs.GetString("lang"));
		Assert.True(Sim.Shows("Меню") && Cont.use.TextStyle.font == Cont.use.fonts[0]);
		Assert.Equal("Ann", Cont.use.data.name);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void AutoModeQuitsIdleAsleepOrOnTheInternet()
	{
		foreach (int low in new[] { 1, 2 })
		{
			// Each pass starts a fresh game with auto mode turned on from the menu.
			Cont c = Menu(12, "Settings", "Auto mode");
			Assert.True(c.data.autoMode && Green("Auto mode"));
			// Need 1 or need 2 is left low at 1000 before the restart; auto mode then picks action
			// 3 for need 1 and action 2 for need 2.
			c.player.states[low].current = 1000;
			Sim.Restart();
			Assert.Equal(low == 1 ? 3 : 2, Cont.use.player.cAction2);
		}
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void NotificationsAreScheduledOnQuitAndCancelledAtStart()
	{
		Cont c = Menu(12, "Settings", "Device", "Notifications");
		Assert.True(Green("Notifications") && PlayerPrefs.GetInt("push") == 1);
		// Three backs climb out of Device and Settings and close the menu before going to bed.
		Sim.Do("back", "back", "back", "tap Bed");
		Sim.Run(5);
		Sim.Do("press Sleep");
		// Low vigor, a food order due in 300 s, a shop order due in 900 s and speed-up time give
		// the quit notifications that are checked.
		c.player.states[1].current = 1000;
		c.data.eat.order = true;
		c.data.eat.timer = 300;
		c.data.shop[1].items[0].order = true;
		c.data.shop[1].items[0].timer = 900;
		c.data.speedTime = 500;
		Sim.Do("quit");
		string all = string.Join("\n", NotificationManager.scheduled.ConvertAll(n => n.Value));
		foreach (string t in new[] { Sim.Text(15) + ": " + Sim.Text(25), string.Format(Sim.Text(218), "3 hours."), Sim.Text(101), string.Format(Sim.Text(108), "Noodles"), string.Format(Sim.Text(108), Sim.Text(133)), Sim.Text(225) })
			Assert.Contains(t, all);
		// Booting again from the saved prefs clears every scheduled notification.
		Sim.Boot(Sim.prefs);
		Assert.Empty(NotificationManager.scheduled);
		// With someone at the door, the Text(101) notification falls due within an hour.
		Cont.use.data.doorEvent = 1;
		Sim.Run(1);
		Sim.Do("quit");
		Assert.Contains(NotificationManager.scheduled, n => n.Value.EndsWith(Sim.Text(101)) && n.Key < TimeSpan.FromHours(1));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void GraphicsCycleAndHighObjectsShowOnlyAtTheTop()
	{
		Cont c = Menu("Settings", "Device", "Graphics: Simple");
		// Simple moves on to Fantastic, which shows the high-level objects and hides the others;
		// Fantastic moves on to Fastest, which hides them and sets quality level 0.
		Assert.True(Sim.Shows("Graphics: Fantastic") && c.highLevelGraphics[0].activeSelf && !c.otherLevelGraphics[0].activeSelf);
		Sim.Do("press Graphics: Fantastic");
		Assert.True(Sim.Shows("Graphics: Fastest") && !c.highLevelGraphics[0].activeSelf && QualitySettings.level == 0);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void OrientationCyclesAndPortraitIsTall()
	{
		Menu("Settings", "Device", "Orientation: 自动旋转");
		// Leaving auto-rotation selects Portrait, which makes the screen taller than wide and
		// turns on camera scrolling.
		Assert.True(Screen.height > Screen.width && CameraCont.use.scrollStat);
		Sim.Do("press Orientation: Portrait");
		Assert.True(Screen.width > Screen.height && Sim.Shows("Orientation: LandscapeLeft"));
		Sim.Do("press Orientation: LandscapeLeft");
		// The cycle ends back at auto-rotation, stored as 0 under "orientation".
		Assert.True(Sim.Shows("Orientation: 自动旋转") && PlayerPrefs.GetInt("orientation") == 0);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void StatisticsAboutAndANewName()
	{
		Menu("Statistics");
		Assert.True(Sim.Shows(Sim.Text(99) + " Ann\n" + Sim.Text(100)));
		StringWriter o = new StringWriter();
		TextWriter was = Console.Out;
		// Console output is captured so the OpenURL lines written by the link buttons can be
		// counted.
		Console.SetOut(o);
		Sim.Do("back", "press About the game", "press Website", "press Our group", "press Store page", "press Share");
		Console.SetOut(was);
		Assert.True(Sim.Shows("Version " + Application.version));
		// The five presses write four OpenURL http lines.
		Assert.Equal(4, o.ToString().Split("OpenURL: http").Length - 1);
		Sim.Do("back", "press Settings", "press Change name", "type Bob", "press OK");
		Assert.Equal("Bob", Cont.use.data.name);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ResetStartsANewGameWithNothingBought()
	{
		// A fixed seed makes the random parts of the game repeat from run to run.
		UnityEngine.Random.generator = new System.Random(3);
		Sim.Play();
		Sim.Restart();
		// Start over is pressed twice, the second press confirming it.
		Sim.Do("press Menu", "press Start over", "press Start over");
		Sim.Run(3);
		Assert.True(Sim.Shows(Sim.Text(282)) && Cont.use.data.money == 200 && Cont.use.helpText[0] != Sim.Text(172));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void QuitSavesAndEnds()
	{
		Menu("Quit");
		// Quit stores the save under "pl" with the name in quotes and marks the host as quit.
		Assert.True(Host.quit && PlayerPrefs.GetString("pl").Contains("\"Ann\""));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void CheatsStayHiddenRussianAndRestoreEntriesOnlyWhereMeant()
	{
		Menu();
		// On Android in English the menu hides texts 252 and 278, and Bonuses hides 197.
		Assert.False(Sim.Shows(Sim.Text(252)) || Sim.Shows(Sim.Text(278)));
		Sim.Do("press Bonuses");
		Assert.False(Sim.Shows(Sim.Text(197)));
		PlayerPrefs.SetString("lang", "Русский");
		Application.platform = RuntimePlatform.IPhonePlayer;
		// The platform is set back in finally, so a failing restart cannot leave the iPhone
		// platform set for other tests.
		try { Sim.Restart(); } finally { Application.platform = RuntimePlatform.Android; }
		Sim.Do("press Меню");
		// In Russian on iPhone, 278 and the bonus entry 197 appear while 252 stays hidden.
		Assert.True(Sim.Shows(Sim.Text(278)) && !Sim.Shows(Sim.Text(252)));
		Sim.Do("press Бонусы");
		Assert.True(Sim.Shows(Sim.Text(197)));
		Assert.Equal(0, Host.exceptions);
	}

	// The sync stand-in started as a process on a free loopback port; the game is pointed at it.
	sealed class Server : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		readonly Process p;
		/// <summary>
		/// A GUID in the file name keeps each server's data file apart.
		/// </summary>
		readonly string url = Free(), data = Path.Combine(Path.GetTempPath(), "sync-" + Guid.NewGuid() + ".json");

		public Server()
		{
			// The server runs under dotnet from the test folder, given the port and the data file.
			ProcessStartInfo i = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
			i.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"));
			i.ArgumentList.Add(new Uri(url).Port.ToString());
			i.ArgumentList.Add(data);
			ManualResetEventSlim up = new ManualResetEventSlim();
			p = Process.Start(i);
			// The first line the server writes is taken as the sign it is up; startup may take up
			// to 20 s.
			p.OutputDataReceived += (o, e) => up.Set();
			p.BeginOutputReadLine();
			Assert.True(up.Wait(20000));
			// The game gets the address only once the server is up.
			Program.server = url;
		}

		public string Get(string query) { return http.GetStringAsync(url + query).Result; }

		public void Dispose()
		{
			// Killing and waiting for exit ends the process before its data file is deleted.
			p.Kill();
			p.WaitForExit();
			File.Delete(data);
			Program.server = "http://127.0.0.1:8090/";
		}
	}

	static string Free()
	{
		// Port 0 lets the system pick a free loopback port; the listener stops at once so the
		// server or a test can bind it.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
		l.Stop();
		return url;
	}

	// Runs frames in real time until done (the game waits on real requests) or the time is up.
	static bool Wait(Func<bool> done, int ms = 10000)
	{
		Stopwatch w = Stopwatch.StartNew();
		while (!done() && w.ElapsedMilliseconds < ms)
		{
			Sim.Run(0.1f);
			Thread.Sleep(10);
		}
		// done is checked once more, so a condition met on the last frame still counts.
		return done();
	}

	static void Restart()
	{
		Sim.Restart();
		// The Loading screen talks to the server before Main loads, so frames run in real time
		// until Main is up, then 1.5 s more.
		Assert.True(Wait(() => Application.loadedLevelName == "Main"));
		Sim.Run(1.5f);
	}

	// A game logged in as "ann" (kept as the Loading screen finds it).
	static void Synced(string name, string pass)
	{
		Sim.Play(name);
		// The sync pref holds login;password;save number; here the number is left empty, and it is
		// written before the restart so the Loading screen reads it.
		PlayerPrefs.SetString("sync", "ann;" + pass + ";;");
		Restart();
	}

	/// <summary>
	/// The Sync entry must first be offered in About and confirmed with OK before Settings shows
	/// it.
	/// </summary>
	static void OpenSync() { Sim.Do("press Menu", "press About the game", "press Sync", "press OK", "press Settings", "press Sync"); }

	static string LoggedIn() { return string.Format(Sim.Text(277), "ann"); }

	[Fact]
	public void TheSyncEntryAppearsOnceTheAboutWindowOffersIt()
	{
		Menu("Settings");
		// A fresh game has no Sync entry, Text(243), in Settings.
		Assert.False(Sim.Shows(Sim.Text(243)));
		Sim.Do("back", "press About the game", "press Sync");
		Assert.True(Sim.Shows(Sim.Text(359)));
		Sim.Do("press OK", "press Settings", "press Sync");
		Assert.True(Sim.Shows(Sim.Text(267)) && Sim.Shows(Sim.Text(244)));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void RegisterKeepsTheServersPasswordAndATakenLoginIsAnError()
	{
		using (Server s = new Server())
		{
			Sim.Play();
			OpenSync();
			Sim.Do("press Register", "type ann", "press OK");
			// Registering logs in as ann and shows Text(273) under the logged-in line.
			Assert.True(Wait(() => Sim.Shows(LoggedIn() + "\n" + Sim.Text(273))));
			Sim.Do("quit");
			// The server accepts the password from the sync pref's second field, so it is the one
			// the server issued.
			Assert.NotEqual("logerror", s.Get("getNum.php?log=ann&pass=" + PlayerPrefs.GetString("sync").Split(';')[1]));
			Sim.Play();
			OpenSync();
			Sim.Do("press Register", "type ann", "press OK");
			// A second game registering the same login gets the error Text(274).
			Assert.True(Wait(() => Sim.Shows(Sim.Text(274))));
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void LogInRightShowsTheLoginAndWrongKeepsTheSaveWhole()
	{
		using (Server s = new Server())
		{
			// reg.php answers with the new account's password.
			string pass = s.Get("reg.php?log=ann");
			Sim.Play("Bob");
			OpenSync();
			Sim.Do("press Log in", "type wrong", "type ann 2", "press OK");
			// A wrong password gives no login within a second of frames.
			Assert.False(Wait(() => Sim.Shows(LoggedIn()), 1000));
			Restart();
			// After the restart the Bob save is still in place.
			Assert.Equal("Bob", Cont.use.data.name);
			OpenSync();
			Sim.Do("press Log in", "type " + pass, "type ann 2", "press OK");
			Assert.True(Wait(() => Sim.Shows(LoggedIn())));
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void ChangePasswordKeepsTheNewOneAndAFailedChangeKeepsTheOld()
	{
		using (Server s = new Server())
		{
			Synced("Ann", s.Get("reg.php?log=ann"));
			OpenSync();
			Sim.Do("press Change password", "type secret", "press OK");
			Assert.True(Wait(() => Sim.Shows(LoggedIn())));
			Assert.NotEqual("logerror", s.Get("getNum.php?log=ann&pass=secret"));
			// Changing the password on the server leaves the game holding an old one, so its next
			// change fails.
			s.Get("chpass.php?log=ann&pass=secret&npass=other");
			Sim.Do("back", "press Sync", "press Change password", "type mine", "press OK");
			// Runs about a second of frames with no exit condition, letting the failed request
			// finish.
			Wait(() => false, 1000);
			Sim.Do("quit");
			// The failed change leaves secret in the saved sync pref.
			Assert.StartsWith("ann;secret;", PlayerPrefs.GetString("sync"));
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void LogOutForgetsTheLoginAndTheNextStartKeepsTheSave()
	{
		using (Server s = new Server())
		{
			Synced("Ann", s.Get("reg.php?log=ann"));
			OpenSync();
			Sim.Do("press Log out");
			Restart();
			// Log out empties all three fields, yet the next start keeps the Ann save.
			Assert.Equal(";;;", PlayerPrefs.GetString("sync"));
			Assert.Equal("Ann", Cont.use.data.name);
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void EachActivityChangeAndPurchaseUploadsTheSave()
	{
		using (Server s = new Server())
		{
			string num = "getNum.php?log=ann&pass=" + s.Get("reg.php?log=ann");
			// The query up to "pass=" is 24 characters, so Substring(24) is the password.
			Synced("Ann", num.Substring(24));
			string n = s.Get(num);
			Sim.Do("tap PC", "press Work");
			// Starting work uploads the save and changes the number the server reports; get1
			// returns the save itself, holding the name.
			Assert.True(Wait(() => s.Get(num) != n));
			Assert.Contains("\"Ann\"", s.Get(num.Replace("getNum", "get1")));
			Sim.Run(1.5f);
			n = s.Get(num);
			Sim.Do("tap PC", "press Food", "press Noodles (50 ₽)", "press Yes");
			Assert.True(Wait(() => s.Get(num) != n));
			Sim.Run(1.5f);
			Sim.Do("quit");
			// On quit the sync pref's last field holds the server's current save number.
			Assert.EndsWith(";" + s.Get(num) + ";", PlayerPrefs.GetString("sync"));
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void TheLoadingScreenFetchesASaveUploadedFromAnotherInstall()
	{
		using (Server s = new Server())
		{
			// The password becomes p&s#1, sent URL-encoded as p%26s%231, so the game's requests
			// must escape & and #.
			s.Get("chpass.php?log=ann&pass=" + s.Get("reg.php?log=ann") + "&npass=p%26s%231");
			Synced("Ann & Co #1", "p&s#1");
			Sim.Do("tap PC", "press Work");
			Assert.True(Wait(() => s.Get("getNum.php?log=ann&pass=p%26s%231") != ""));
			// A new game as Zed logged in to the same account gets the uploaded save through the
			// Loading screen.
			Synced("Zed", "p&s#1");
			Assert.Equal("Ann & Co #1", Cont.use.data.name);
			Assert.Equal(0, Host.exceptions);
		}
	}

	[Fact]
	public void ASaveThatFailsToDownloadKeepsTheOldNumber()
	{
		Program.server = Free();
		HttpListener l = new HttpListener { Prefixes = { Program.server } };
		l.Start();
		// Answers the save number 9 and fails every save download; ends when the listener closes.
		System.Threading.Tasks.Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext x = l.GetContext();
				// Only getNum.php succeeds; every other path, save downloads included, gets status
				// 500 with the same body.
				x.Response.StatusCode = x.Request.Url.AbsolutePath.EndsWith("getNum.php") ? 200 : 500;
				x.Response.Close(new byte[] { (byte)'9' }, false);
			}
		});
		try
		{
			Synced("Ann", "x");
			// The failed download keeps the empty number rather than 9.
			Assert.Equal("ann;x;;", PlayerPrefs.GetString("sync"));
			Assert.Equal(0, Host.exceptions);
		}
		finally { l.Close(); Program.server = "http://127.0.0.1:8090/"; }
	}

	[Fact]
	public void WithNoServerTheErrorWindowShowsAndNothingHangs()
	{
		// Nothing listens on a port just freed, so every request fails to connect.
		Program.server = Free();
		try
		{
			Synced("Ann", "x");
			OpenSync();
			Sim.Do("press Register", "type ann", "press OK");
			// The error Text(276) appears, and Wait returning true shows frames kept running.
			Assert.True(Wait(() => Sim.Shows(Sim.Text(276))));
			Assert.Equal(0, Host.exceptions);
		}
		finally { Program.server = "http://127.0.0.1:8090/"; }
	}
}
