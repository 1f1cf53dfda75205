// Stand-in for the engine's services the scripts call: Time, Input, Screen, Application,
// QualitySettings, Caching, PlayerPrefs (a file), Resources (files beside the game assembly),
// Debug (stderr), Physics, Camera and RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Belarusian = 3, English = 10, German = 15, Japanese = 22, Russian = 30, Ukrainian = 37 }
	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum KeyCode { Escape = 27 }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static bool held, wasHeld, escape;
		internal static Vector3 mouse;

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetButton(string name) { return name == "Fire1" && held; }
		public static bool GetButtonUp(string name) { return name == "Fire1" && wasHeld && !held; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }

		internal static void EndFrame()
		{
			wasHeld = held;
			escape = false;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		static ScreenOrientation current = ScreenOrientation.AutoRotation;

		// A portrait value makes the screen tall, a landscape value wide.
		public static ScreenOrientation orientation
		{
			get { return current; }
			set
			{
				current = value;
				bool tall = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
				bool wide = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if ((tall && width > height) || (wide && height > width))
				{
					int w = width;
					width = height;
					height = w;
				}
			}
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string version = "1.0";
		public static int targetFrameRate;
		/// <summary>
		/// Always false here; Unity gives true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return Host.levelName; } }

		/// <summary>
		/// Only prints the address to stdout; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Host.Quit(); }
		public static void LoadLevel(int index) { Host.RequestLevel(Host.SceneName(index)); }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation a = new AsyncOperation();
			a.scene = name;
			Host.asyncLoad = a;
			return a;
		}
	}

	public static class QualitySettings
	{
		public static string[] names = { "Fastest", "Simple", "Fantastic" };
		public static int level;
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Caching
	{
		/// <summary>
		/// Nothing is cleared and true is always returned; Unity deletes its cached asset bundles.
		/// </summary>
		public static bool CleanCache() { return true; }
	}

	// Kept in a JSON file whose path the host sets; every change is written at once.
	public static class PlayerPrefs
	{
		public static string path = "playerprefs.json";
		static Dictionary<string, JsonElement> values;
		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

		static Dictionary<string, JsonElement> All()
		{
			if (values == null)
				values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
			return values;
		}

		internal static void Reload() { values = null; }

		static void Set(string key, object v)
		{
			All()[key] = JsonSerializer.SerializeToElement(v);
			File.WriteAllText(path, JsonSerializer.Serialize(values, plain));
		}

		public static bool HasKey(string key) { return All().ContainsKey(key); }
		public static void SetString(string key, string v) { Set(key, v); }
		public static void SetInt(string key, int v) { Set(key, v); }

		public static string GetString(string key)
		{
			JsonElement e;
			return All().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : "";
		}

		public static int GetInt(string key)
		{
			JsonElement e;
			return All().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : 0;
		}

		public static void DeleteKey(string key)
		{
			if (All().Remove(key)) File.WriteAllText(path, JsonSerializer.Serialize(values, plain));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Text files under Resources/ beside the game assembly, named without their extension.
	public static class Resources
	{
		static string Folder() { return Path.Combine(AppContext.BaseDirectory, "Resources"); }

		static TextAsset Asset(string file)
		{
			TextAsset t = new TextAsset();
			t.name = Path.GetFileNameWithoutExtension(file);
			t.text = File.ReadAllText(file);
			return t;
		}

		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder(), path));
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) return Asset(f);
			return null;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Folder(), path);
			if (!Directory.Exists(dir)) return new Object[0];
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			return Array.ConvertAll(files, f => (Object)Asset(f));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Console.Error.WriteLine(message + " (" + context + ")"); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { Console.Error.WriteLine("Error: " + message + " (" + context + ")"); }
		/// <summary>
		/// Draws nothing; Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	// The ray hits the collider of the object the host's touch is on, at the touched point.
	public static class Physics
	{
		/// <summary>
		/// The ray itself is ignored, so any touched collider counts as hit; Unity casts it through
		/// the scene's colliders and returns the nearest one.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			if (Host.touched == null || !Host.touched.activeInHierarchy) return false;
			hit.collider = Host.touched.GetComponent<Collider>();
			hit.point = Host.touchPoint;
			return hit.collider != null && hit.collider.enabled;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual bool Overlaps(Collider other) { return false; }
	}

	// An axis-aligned box around the object's position.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal override bool Overlaps(Collider other)
		{
			BoxCollider o = other as BoxCollider;
			if (o == null) return false;
			Vector3 d = transform.position + center - o.transform.position - o.center;
			return Mathf.Abs(d.x) * 2 < size.x + o.size.x && Mathf.Abs(d.y) * 2 < size.y + o.size.y && Mathf.Abs(d.z) * 2 < size.z + o.size.z;
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}

	// A plain perspective projection around the camera's position and turn.
	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindWithTag("MainCamera");
				return g != null ? g.GetComponent<Camera>() : null;
			}
		}

		float Focal() { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Math.Abs(c.z) < 1e-4f ? 1e-4f : c.z;
			return new Vector3(Screen.width / 2f + c.x / z * Focal(), Screen.height / 2f + c.y / z * Focal(), c.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 d = new Vector3(s.x - Screen.width / 2f, s.y - Screen.height / 2f, Focal());
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}
}
