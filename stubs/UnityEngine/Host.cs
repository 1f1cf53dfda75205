// Stand-in for the engine's player loop: scenes, object lifecycle, coroutines, SendMessage,
// trigger contacts, touches and the GUI record. The host program (example/) and the tests drive it:
// they register the scene builders, run frames with a time step, touch objects, click and type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GuiEntry
	{
		public string kind;
		public Rect rect;
		public string text;
		public Color color;
	}

	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<KeyValuePair<string, System.Action>> scenes = new List<KeyValuePair<string, System.Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static List<MonoBehaviour> built;
		static string levelRequest;
		internal static AsyncOperation asyncLoad;
		internal static int frame;

		public static string levelName = "";
		public static int exceptions;
		public static bool quit;
		public static List<GuiEntry> gui = new List<GuiEntry>();
		internal static List<GuiEntry> drawing = new List<GuiEntry>();

		// Input the host gives for the coming frame.
		internal static GameObject touched;
		internal static Vector3 touchPoint;
		static bool pressStarted, released;
		internal static string pressText;
		internal static int pressIndex, pressSeen;
		internal static Vector2? clickPoint;
		internal static string typeText;
		internal static int typeIndex, typeSeen;

		public static void AddScene(string name, System.Action build)
		{
			scenes.Add(new KeyValuePair<string, System.Action>(name, build));
		}

		public static void Boot() { Load(scenes[0].Key); }

		internal static void RequestLevel(string name) { levelRequest = name; }

		internal static string SceneName(int index) { return scenes[index].Key; }

		public static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed) yield return g;
		}

		internal static void Add(GameObject g) { objects.Add(g); }

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (built != null)
			{
				built.Add(b);
				return;
			}
			Serializer.ApplyDefaults(b);
			if (b.gameObject.activeInHierarchy) Wake(b);
		}

		static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray())
			{
				GameObject root = g;
				while (root.transform.parent != null) root = root.transform.parent.gameObject;
				if (!root.keep && !g.destroyed) Remove(g, true);
			}
			Purge();
			levelName = name;
			Time.timeSinceLevelLoad = 0;
			built = new List<MonoBehaviour>();
			foreach (KeyValuePair<string, System.Action> s in scenes)
				if (s.Key == name) s.Value();
			List<MonoBehaviour> made = built;
			built = null;
			foreach (MonoBehaviour b in made) Serializer.ApplyDefaults(b);
			foreach (MonoBehaviour b in made)
				if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		static void Sleep(MonoBehaviour b)
		{
			if (b.awoken && b.enabled) Call(b, "OnDisable");
			foreach (Coroutine c in coroutines)
				if (c.owner == b) c.done = true;
		}

		internal static void Activated(GameObject g, bool active)
		{
			if (built != null) return;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (active) Wake(b);
				else Sleep(b);
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Activated(t.gameObject, active);
		}

		internal static void Enabled(Behaviour c, bool on)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (built != null || b == null || !b.awoken || !b.gameObject.activeInHierarchy) return;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void Destroy(Object o)
		{
			if (o != null && !doomed.Contains(o)) doomed.Add(o);
		}

		/// <summary>
		/// No script ever gets OnDestroy here; Unity calls it on scripts that had been active when
		/// their object or component is destroyed.
		/// </summary>
		static void Remove(Object o, bool callbacks)
		{
			GameObject g = o as GameObject;
			if (ReferenceEquals(g, null))
			{
				Component c = (Component)o;
				if (callbacks && c is MonoBehaviour && c.gameObject.activeInHierarchy) Sleep((MonoBehaviour)c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (callbacks && g.activeInHierarchy)
				foreach (Component c in g.components)
					if (c is MonoBehaviour) Sleep((MonoBehaviour)c);
			foreach (Transform t in g.transform.children.ToArray()) Remove(t.gameObject, callbacks);
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
		}

		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		// Runs one frame of dt seconds.
		public static void Frame(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			bool found = true;
			while (found)
			{
				found = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (Live(b) && b.awoken && b.enabled && !b.started)
					{
						b.started = true;
						found = true;
						Call(b, "Start");
					}
			}

			if (touched != null && (pressStarted || released))
				foreach (Component c in touched.components.ToArray())
					if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call((MonoBehaviour)c, pressStarted ? "OnMouseDown" : "OnMouseExit");
			pressStarted = false;

			Triggers();

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.started && b.enabled) Call(b, "Update");

			Resume(false);

			drawing = new List<GuiEntry>();
			pressSeen = 0;
			typeSeen = 0;
			GUI.color = Color.white;
			GUI.skin = null;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b) && b.started && b.enabled) Call(b, "OnGUI");
			gui = drawing;
			pressText = null;
			clickPoint = null;
			typeText = null;

			Resume(true);

			foreach (Object o in doomed.ToArray())
				if (!o.destroyed) Remove(o, true);
			doomed.Clear();
			Purge();

			Input.EndFrame();
			if (released) touched = null;
			released = false;

			if (asyncLoad != null && asyncLoad.allowSceneActivation)
			{
				levelRequest = asyncLoad.scene;
				asyncLoad = null;
			}
			if (levelRequest != null)
			{
				string s = levelRequest;
				levelRequest = null;
				Load(s);
			}
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is Collider && ((Collider)c).enabled) all.Add((Collider)c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
						now.Add((all[i], all[j]));
			foreach ((Collider, Collider) p in now)
				Contact(p, contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) p in contacts)
				if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Contact(p, "OnTriggerExit");
			contacts = now;
		}

		static void Contact((Collider, Collider) p, string message)
		{
			foreach (Component c in p.Item1.gameObject.components.ToArray())
				if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call((MonoBehaviour)c, message, p.Item2);
			foreach (Component c in p.Item2.gameObject.components.ToArray())
				if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call((MonoBehaviour)c, message, p.Item1);
		}

		// The engine's own calls: a method of that name with that many parameters, public or
		// private, declared on the script's class or a base class.
		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m != null) Invoke(b, m, args);
		}

		static MethodInfo Method(Type type, string name, int count)
		{
			string key = type.FullName + "." + name + "/" + count;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == count)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object r;
			try
			{
				r = m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Fault(e.InnerException);
				return;
			}
			if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
		}

		internal static void Fault(Exception e)
		{
			exceptions++;
			Console.Error.WriteLine(e);
		}

		// SendMessage: each script on an active object that has the method; the overload that
		// takes the value, else the one with no parameter (the value is then dropped).
		internal static void Send(GameObject g, string name, object value, bool hasValue)
		{
			if (!g.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				MethodInfo m = hasValue ? Method(b.GetType(), name, 1) : null;
				if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				{
					Invoke(b, m, new object[] { value });
					received = true;
					continue;
				}
				m = Method(b.GetType(), name, 0);
				if (m != null)
				{
					Invoke(b, m, new object[0]);
					received = true;
				}
			}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!", g);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Fault(e);
				c.done = true;
				return;
			}
			c.frame = frame;
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			if (w != null) c.until = Time.time + w.seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				object y = c.routine.Current;
				if (y is WaitForEndOfFrame != endOfFrame || (!endOfFrame && c.frame == frame)) continue;
				bool ready = true;
				if (y is WaitForSeconds) ready = Time.time >= c.until;
				else if (y is Coroutine) ready = ((Coroutine)y).done;
				else if (y is WWW) ready = ((WWW)y).isDone;
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// The host's input for the coming frames.
		public static void Touch(GameObject g, Vector3 point)
		{
			touched = g;
			touchPoint = point;
			pressStarted = true;
			Input.held = true;
			Vector3 s = Camera.main != null ? Camera.main.WorldToScreenPoint(point) : Vector3.zero;
			Input.mouse = new Vector3(Mathf.Clamp(s.x, 1, Screen.width - 1), Mathf.Clamp(s.y, 1, Screen.height - 1), 0);
		}

		public static void Drag(Vector2 screenPoint)
		{
			Input.held = true;
			Input.mouse = screenPoint;
		}

		public static void Release()
		{
			Input.held = false;
			released = true;
		}

		public static void Back() { Input.escape = true; }

		public static void Press(string text, int index)
		{
			pressText = text;
			pressIndex = index;
		}

		public static void Click(float x, float y) { clickPoint = new Vector2(x, y); }

		public static void Type(string text, int index)
		{
			typeText = text;
			typeIndex = index;
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b)) Call(b, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Live(b)) Call(b, "OnApplicationQuit");
			quit = true;
		}

		// For the tests: drops every object, coroutine and input, as a fresh start of the app.
		public static void Reset()
		{
			foreach (GameObject g in objects) Remove(g, false);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			contacts.Clear();
			scenes.Clear();
			levelRequest = null;
			asyncLoad = null;
			quit = false;
			exceptions = 0;
			touched = null;
			pressText = null;
			clickPoint = null;
			typeText = null;
			gui = new List<GuiEntry>();
			Time.time = 0;
			Input.held = false;
			Input.EndFrame();
			PlayerPrefs.Reload();
		}
	}
}
