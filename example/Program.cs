// The start: does the engine's part. It builds scene 0, runs 30 frames a second in real time, is
// the phone's screen, touch, back key and app switcher, reads commands one a line from the
// keyboard or a piped file (at the end of input it quits as `quit` does) and prints the screen
// after each. Options: --prefs FILE (the PlayerPrefs file), --server URL (the sync server).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public static class Program
{
	public const float Step = 1 / 30f;
	public static bool realTime = true;
	public static bool paused;
	public static string server = "http://127.0.0.1:8090/";
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double due;

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		string prefs = "game.prefs.json";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--server") server = args[i + 1];
		}
		Start(prefs);
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string l;
			while ((l = Console.ReadLine()) != null) lines.Add(l);
			lines.Add("quit");
		});
		reader.IsBackground = true;
		reader.Start();
		Console.WriteLine("Commands: look, tap NAME [X Z], hold NAME SECONDS, swipe DX, press TEXT [N], click X Y, type TEXT [N], back, wait SECONDS, pause, resume, quit");
		while (Application.loadedLevelName != "Main")
		{
			Run(0.2f);
			Console.Write(Screen());
		}
		Run(0.5f);
		Console.Write(Screen());
		while (!Host.quit)
		{
			string line;
			if (lines.TryTake(out line))
			{
				if (line.Trim() == "") continue;
				Console.WriteLine("> " + line);
				string answer = Do(line);
				if (answer != "") Console.WriteLine(answer);
				if (!Host.quit) Console.Write(Screen());
			}
			else if (!paused) Frame();
			else Thread.Sleep(10);
		}
		foreach (var n in NotificationManager.scheduled)
			Console.WriteLine("notification in " + n.Key + ": " + n.Value);
		Console.WriteLine("exceptions: " + Host.exceptions);
		return 0;
	}

	// A fresh app on this PlayerPrefs file: the scenes registered and scene 0 loaded.
	public static void Start(string prefs)
	{
		Host.Reset();
		PlayerPrefs.path = prefs;
		paused = false;
		Scenes.Register();
		Host.Boot();
	}

	public static void Frame()
	{
		Host.Frame(Step);
		if (!realTime) return;
		due += Step;
		int wait = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
		if (wait > 0) Thread.Sleep(wait);
		else if (wait < -1000) due = clock.Elapsed.TotalSeconds;
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Step) Frame();
	}

	static GameObject Find(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g != null) return g;
		foreach (GameObject o in Host.Objects())
			if (o.activeInHierarchy && string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase)) return o;
		return null;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Splits "TEXT [N]" into the text and the 0-based index.
	static int Nth(ref string text)
	{
		int space = text.LastIndexOf(' ');
		int n;
		if (space > 0 && int.TryParse(text.Substring(space + 1), out n) && n > 0)
		{
			text = text.Substring(0, space);
			return n - 1;
		}
		return 0;
	}

	// Runs one command; answers what went wrong, or "".
	public static string Do(string line)
	{
		string[] w = line.Trim().Split(' ');
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "look":
				break;
			case "tap":
			case "hold":
				{
					GameObject g = Find(w.Length > 1 ? w[1] : "");
					if (g == null) return "no object " + (w.Length > 1 ? w[1] : "");
					Vector3 p = g.transform.position;
					if (w[0] == "tap" && w.Length > 3) p = new Vector3(Number(w[2]), p.y, Number(w[3]));
					Host.Touch(g, p);
					Frame();
					if (w[0] == "hold") Run(Number(w[2]));
					Host.Release();
					Frame();
					break;
				}
			case "swipe":
				{
					float dx = Number(w[1]);
					for (int i = 0; i <= 10; i++)
					{
						Host.Drag(new Vector2(UnityEngine.Screen.width / 2f + dx * i / 10, UnityEngine.Screen.height / 2f));
						Frame();
					}
					Host.Release();
					Frame();
					break;
				}
			case "press":
				{
					int n = Nth(ref rest);
					if (Host.gui.FindAll(e => e.kind == "button" && e.text == rest).Count <= n) return "no button " + rest;
					Host.Press(rest, n);
					Frame();
					break;
				}
			case "click":
				Host.Click(Number(w[1]), Number(w[2]));
				Frame();
				break;
			case "type":
				{
					int n = Nth(ref rest);
					if (Host.gui.FindAll(e => e.kind == "field").Count <= n) return "no text field";
					Host.Type(rest, n);
					Frame();
					break;
				}
			case "back":
				Host.Back();
				Frame();
				break;
			case "wait":
				// While paused, real time passes with no frames, as in the app switcher.
				if (paused) Thread.Sleep((int)(Number(w[1]) * 1000));
				else Run(Number(w[1]));
				return "";
			case "pause":
				Host.Pause(true);
				paused = true;
				return "";
			case "resume":
				paused = false;
				Host.Pause(false);
				break;
			case "quit":
				Host.Quit();
				return "";
			default:
				return "unknown command " + w[0];
		}
		if (paused) return "";
		Run(0.5f);
		while (Application.loadedLevelName != "Main" && !Host.quit) Frame();
		// A level that has just come back runs as it does after the start's loading.
		if (Time.timeSinceLevelLoad < 0.5f && !Host.quit) Run(0.5f);
		return "";
	}

	static string Show(Color c)
	{
		return c == Color.white ? "" : string.Format(CultureInfo.InvariantCulture, " colour {0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a);
	}

	// The last frame's GUI in drawing order, the 3D texts, the objects a person sees and the
	// scheduled notifications.
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("--- {0} {1}x{2}, {3:0.0} s\n", Application.loadedLevelName, UnityEngine.Screen.width, UnityEngine.Screen.height, Time.time);
		foreach (GuiEntry e in Host.gui)
			s.AppendFormat("{0} \"{1}\" at {2}{3}\n", e.kind, e.text.Replace("\n", " / "), e.rect, Show(e.color));
		foreach (GameObject g in Host.Objects())
		{
			if (!g.activeInHierarchy) continue;
			StringBuilder d = new StringBuilder();
			TextMesh t = g.GetComponent<TextMesh>();
			if (t != null) d.Append(" text \"" + t.text + "\"");
			Renderer r = g.GetComponent<Renderer>();
			if (r != null && r.enabled)
			{
				if (r is SpriteRenderer) d.Append(" sprite " + (((SpriteRenderer)r).sprite != null ? ((SpriteRenderer)r).sprite.name : "none"));
				else if (r.material.mainTexture != null) d.Append(" texture " + r.material.mainTexture.name);
				else d.Append(" shown");
			}
			Light l = g.GetComponent<Light>();
			if (l != null) d.Append(l.enabled ? " light on" : " light off");
			Animation a = g.GetComponent<Animation>();
			if (a != null && a.playing != null) d.Append(" playing " + a.playing);
			if (d.Length > 0) s.AppendFormat("{0} at {1}{2}\n", g.name, g.transform.position, d);
		}
		foreach (var n in NotificationManager.scheduled)
			s.AppendFormat("notification in {0}: {1}\n", n.Key, n.Value);
		if (Host.exceptions > 0) s.AppendFormat("exceptions: {0}\n", Host.exceptions);
		return s.ToString();
	}
}
