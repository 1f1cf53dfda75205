// Stand-in for the engine's serializer: the defaults a loaded scene's scripts get (null string ->
// "", null array -> empty array, null [Serializable] object -> new instance; object references stay
// as set) and JsonUtility (public fields only; an engine object as {"instanceID":n}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	static class Serializer
	{
		// The fields the engine serializes: public, not static, not [NonSerialized].
		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsNotSerialized && !f.IsInitOnly && Supported(f.FieldType)) yield return f;
		}

		static bool Plain(Type t)
		{
			return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray;
		}

		static bool Supported(Type t)
		{
			if (t.IsArray) t = t.GetElementType();
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine") || Plain(t);
		}

		internal static void ApplyDefaults(object o) { Defaults(o, 0); }

		static void Defaults(object o, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(o.GetType()))
				f.SetValue(o, Default(f.FieldType, f.GetValue(o), depth));
		}

		static object Default(Type t, object v, int depth)
		{
			if (t == typeof(string)) return v ?? "";
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = (Array)v ?? Array.CreateInstance(e, 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(Default(e, a.GetValue(i), depth + 1), i);
				return a;
			}
			if (Plain(t))
			{
				if (v == null) v = Activator.CreateInstance(t);
				Defaults(v, depth + 1);
			}
			return v;
		}

		internal static JsonNode Write(Type t, object v)
		{
			if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
			if (t == typeof(bool)) return JsonValue.Create((bool)v);
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
			if (t == typeof(float)) return JsonValue.Create((float)v);
			if (t == typeof(double)) return JsonValue.Create((double)v);
			if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
			if (typeof(Object).IsAssignableFrom(t))
			{
				JsonObject r = new JsonObject();
				r["instanceID"] = (Object)v == null ? 0 : ((Object)v).GetInstanceID();
				return r;
			}
			if (t.IsArray)
			{
				JsonArray a = new JsonArray();
				if (v != null)
					foreach (object e in (Array)v) a.Add(Write(t.GetElementType(), e));
				return a;
			}
			if (v == null) v = Activator.CreateInstance(t);
			JsonObject o = new JsonObject();
			foreach (FieldInfo f in Fields(t)) o[f.Name] = Write(f.FieldType, f.GetValue(v));
			return o;
		}

		internal static object Read(Type t, JsonElement e, object into)
		{
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : "";
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
			if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
			if (t == typeof(float)) return e.GetSingle();
			if (t == typeof(double)) return e.GetDouble();
			if (t.IsPrimitive) return Convert.ChangeType(e.GetInt64(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t))
			{
				JsonElement id;
				return e.ValueKind == JsonValueKind.Object && e.TryGetProperty("instanceID", out id) ? Object.FromInstanceID(id.GetInt32()) : null;
			}
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(Read(t.GetElementType(), e[i], null), i);
				return a;
			}
			object o = into ?? Activator.CreateInstance(t);
			if (e.ValueKind != JsonValueKind.Object) return o;
			foreach (FieldInfo f in Fields(t))
			{
				JsonElement v;
				if (e.TryGetProperty(f.Name, out v)) f.SetValue(o, Read(f.FieldType, v, null));
			}
			return o;
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return Serializer.Write(obj.GetType(), obj).ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}

		public static object FromJson(string json, Type type)
		{
			// Given a MonoBehaviour or other engine Object type, this reads the root as an
			// instanceID reference and gives an existing object or null, while the engine's
			// FromJson throws for such types.
			using (JsonDocument d = JsonDocument.Parse(json))
				return Serializer.Read(type, d.RootElement, null);
		}
	}
}
