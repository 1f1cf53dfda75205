// Stand-ins for the outside code the scripts name: ads (Advertisement keeps the id), the
// notification plugin (keeps the list of scheduled notifications), the tweening plugin (iTween
// really moves and turns the object over the given seconds) and the night-vision camera effect
// (a behaviour that does nothing).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static string gameId;
		public static void Initialize(string id) { gameId = id; }
	}
}

namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Event }

	public static class NotificationManager
	{
		public static readonly List<KeyValuePair<TimeSpan, string>> scheduled = new List<KeyValuePair<TimeSpan, string>>();

		public static void SendWithAppIcon(TimeSpan delay, string title, string message, Color color, NotificationIcon icon)
		{
			scheduled.Add(new KeyValuePair<TimeSpan, string>(delay, title + ": " + message));
		}

		public static void CancelAll() { scheduled.Clear(); }
	}
}

public class NightVisionEffect : MonoBehaviour
{
}

public class iTween : MonoBehaviour
{
	bool turn;
	Vector3 from, to;
	float seconds, passed;

	public static void MoveTo(GameObject target, Vector3 position, float time) { Tween(target, false, position, time); }

	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Tween(target, true, rotation, time); }

	static void Tween(GameObject target, bool turn, Vector3 to, float time)
	{
		foreach (Component old in target.components)
			if (old is iTween && ((iTween)old).turn == turn) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.turn = turn;
		t.from = turn ? target.transform.eulerAngles : target.transform.position;
		t.to = to;
		t.seconds = time;
	}

	void Update()
	{
		passed += Time.deltaTime;
		float k = Mathf.Clamp01(passed / seconds);
		if (turn)
			transform.eulerAngles = new Vector3(Mathf.LerpAngle(from.x, to.x, k), Mathf.LerpAngle(from.y, to.y, k), Mathf.LerpAngle(from.z, to.z, k));
		else
			transform.position = Vector3.Lerp(from, to, k);
		if (k >= 1) Destroy(this);
	}
}
