// Stand-in for the engine's immediate-mode GUI: each frame it records every label, button,
// texture and text field with its rect, text or texture name and colour (Host.gui). A button
// returns true once when the host's click lies in its rect, or when the host pressed the Nth
// button showing that text or texture; a text field returns what the host typed into it.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	[Serializable]
	public class GUIStyle
	{
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public static class GUI
	{
		static readonly GUISkin standard = new GUISkin();
		static GUISkin current;
		public static Color color = Color.white;

		public static GUISkin skin
		{
			get { return current ?? standard; }
			set { current = value; }
		}

		static void Record(string kind, Rect r, string text, Color c)
		{
			GuiEntry e = new GuiEntry();
			e.kind = kind;
			e.rect = r;
			e.text = text ?? "";
			e.color = c;
			Host.drawing.Add(e);
		}

		public static void Label(Rect r, string text) { Label(r, text, skin.label); }

		public static void Label(Rect r, string text, GUIStyle style)
		{
			Record("label", r, text, style.normal.textColor * color);
		}

		public static bool Button(Rect r, string text) { return Clicked("button", r, text); }

		public static bool Button(Rect r, Texture image) { return Clicked("button", r, image != null ? image.name : ""); }

		static bool Clicked(string kind, Rect r, string text)
		{
			Record(kind, r, text, skin.button.normal.textColor * color);
			bool hit = false;
			if (Host.pressText != null && Host.pressText == text && Host.pressSeen++ == Host.pressIndex)
			{
				hit = true;
				Host.pressText = null;
			}
			else if (Host.clickPoint.HasValue && r.Contains(Host.clickPoint.Value))
			{
				hit = true;
				Host.clickPoint = null;
			}
			return hit;
		}

		public static void DrawTexture(Rect r, Texture image)
		{
			Record("texture", r, image != null ? image.name : "", color);
		}

		public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect coords) { DrawTexture(r, image); }

		public static string TextField(Rect r, string text)
		{
			if (Host.typeText != null && Host.typeSeen++ == Host.typeIndex)
			{
				text = Host.typeText;
				Host.typeText = null;
			}
			Record("field", r, text, skin.textField.normal.textColor * color);
			return text;
		}
	}
}
