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
	static Cont Menu(params string[] path)
	{
		Cont c = Sim.Play("Ann");
		Sim.Do("press Menu");
		foreach (string p in path) Sim.Do("press " + p);
		return c;
	}

	static bool Green(string text) { return Host.gui.Exists(e => e.kind == "button" && e.text == text && e.color == Color.green); }

	[Fact]
	public void BackOrMenuOpensTheMenuBackGoesUpAndClosesAWindow()
	{
		Cont c = Sim.Play();
		Sim.Do("back", "press Settings", "back");
		Assert.True(c.menu && Sim.Shows(Sim.Text(90)));
		Sim.Do("back", "press Menu", "press Statistics", "back");
		Assert.True(c.menu && c.helpText[0] == "");
		Sim.Do("back");
		Assert.False(c.menu);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void SoundIsOnAtFirstAndTheEntryTurnsItOff()
	{
		Cont c = Menu("Settings");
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
			Cont c = Menu("Settings", "Auto mode");
			Assert.True(c.data.autoMode && Green("Auto mode"));
			c.player.states[low].current = 1000;
			Sim.Restart();
			Assert.Equal(low == 1 ? 3 : 2, Cont.use.player.cAction2);
		}
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void NotificationsAreScheduledOnQuitAndCancelledAtStart()
	{
		Cont c = Menu("Settings", "Device", "Notifications");
		Assert.True(Green("Notifications") && PlayerPrefs.GetInt("push") == 1);
		Sim.Do("back", "back", "back", "tap Bed");
		Sim.Run(5);
		Sim.Do("press Sleep");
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
		Sim.Boot(Sim.prefs);
		Assert.Empty(NotificationManager.scheduled);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void GraphicsCycleAndHighObjectsShowOnlyAtTheTop()
	{
		Cont c = Menu("Settings", "Device", "Graphics: Simple");
		Assert.True(Sim.Shows("Graphics: Fantastic") && c.highLevelGraphics[0].activeSelf && !c.otherLevelGraphics[0].activeSelf);
		Sim.Do("press Graphics: Fantastic");
		Assert.True(Sim.Shows("Graphics: Fastest") && !c.highLevelGraphics[0].activeSelf && QualitySettings.level == 0);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void OrientationCyclesAndPortraitIsTall()
	{
		Menu("Settings", "Device", "Orientation: 自动旋转");
		Assert.True(Screen.height > Screen.width && CameraCont.use.scrollStat);
		Sim.Do("press Orientation: Portrait");
		Assert.True(Screen.width > Screen.height && Sim.Shows("Orientation: LandscapeLeft"));
		Sim.Do("press Orientation: LandscapeLeft");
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
		Console.SetOut(o);
		Sim.Do("back", "press About the game", "press Website", "press Our group", "press Store page", "press Share");
		Console.SetOut(was);
		Assert.True(Sim.Shows("Version " + Application.version));
		Assert.Equal(4, o.ToString().Split("OpenURL: http").Length - 1);
		Sim.Do("back", "press Settings", "press Change name", "type Bob", "press OK");
		Assert.Equal("Bob", Cont.use.data.name);
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void ResetStartsANewGameWithNothingBought()
	{
		UnityEngine.Random.generator = new System.Random(3);
		Sim.Play();
		Sim.Restart();
		Sim.Do("press Menu", "press Start over", "press Start over");
		Sim.Run(3);
		Assert.True(Sim.Shows(Sim.Text(282)) && Cont.use.data.money == 200 && Cont.use.helpText[0] != Sim.Text(172));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void QuitSavesAndEnds()
	{
		Menu("Quit");
		Assert.True(Host.quit && PlayerPrefs.GetString("pl").Contains("\"Ann\""));
		Assert.Equal(0, Host.exceptions);
	}

	[Fact]
	public void CheatsStayHiddenRussianAndRestoreEntriesOnlyWhereMeant()
	{
		Menu();
		Assert.False(Sim.Shows(Sim.Text(252)) || Sim.Shows(Sim.Text(278)));
		Sim.Do("press Bonuses");
		Assert.False(Sim.Shows(Sim.Text(197)));
		PlayerPrefs.SetString("lang", "Русский");
		Application.platform = RuntimePlatform.IPhonePlayer;
		try { Sim.Restart(); } finally { Application.platform = RuntimePlatform.Android; }
		Sim.Do("press Меню");
		Assert.True(Sim.Shows(Sim.Text(278)) && !Sim.Shows(Sim.Text(252)));
		Sim.Do("press Бонусы");
		Assert.True(Sim.Shows(Sim.Text(197)));
		Assert.Equal(0, Host.exceptions);
	}
}
