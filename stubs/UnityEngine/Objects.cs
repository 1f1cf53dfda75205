// Stand-in for the engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the coroutine yield types. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		static readonly Dictionary<int, WeakReference<Object>> byId = new Dictionary<int, WeakReference<Object>>();
		readonly int id;
		string objectName = "";
		internal bool destroyed;
		internal bool keep;

		public Object()
		{
			id = ++lastId;
			byId[id] = new WeakReference<Object>(this);
		}

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		internal static Object FromInstanceID(int v)
		{
			Object o;
			return byId.TryGetValue(v, out WeakReference<Object> w) && w.TryGetTarget(out o) ? o : null;
		}

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed;
			bool bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Only the name is returned, while the engine appends the type in parentheses, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static void Destroy(Object o) { Host.Destroy(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform.parent != null) g = g.transform.parent.gameObject;
			g.keep = true;
		}

		public static Object FindObjectOfType(Type t)
		{
			Object[] all = FindObjectsOfType(t);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// The array has the asked element type, so callers may cast it to T[].
		public static Object[] FindObjectsOfType(Type t)
		{
			List<Object> found = new List<Object>();
			// Only components are searched, so asking for GameObject gives an empty array, while
			// the engine returns the active GameObjects.
			foreach (GameObject g in Host.Objects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (t.IsInstanceOfType(c)) found.Add(c);
			Object[] a = (Object[])Array.CreateInstance(t, found.Count);
			for (int i = 0; i < a.Length; i++) a[i] = found[i];
			return a;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Host.Add(this);
		}

		public GameObject(string name, Transform parent) : this(name)
		{
			transform.parent = parent;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool v)
		{
			if (active == v) return;
			bool was = activeInHierarchy;
			active = v;
			if (was != activeInHierarchy) Host.Activated(this, !was);
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in components)
				if (t.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Host.Added(c);
			return c;
		}

		public void SendMessage(string method) { Host.Send(this, method, null, false); }
		public void SendMessage(string method, object value) { Host.Send(this, method, value, true); }

		// By name, or by a path such as "/Room/Window" from a root object.
		public static GameObject Find(string path)
		{
			bool root = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in Host.Objects())
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!root || t == null)) return g;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Host.Objects())
				if (g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
	}

	// Positions add up through the parents; a parent's turn and scale are not applied to its children.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				// Only the link changes and localPosition is kept, so the world position moves
				// with the new parent, while the engine's parent setter keeps the world position
				// and changes the local one.
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Host.Enabled(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float until;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;
		internal string scene;
	}
}
