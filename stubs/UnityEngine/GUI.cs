// Stands in for Unity's IMGUI: GUI, GUIStyle, GUIStyleState, GUIContent, GUISkin, RectOffset, TextAnchor. Nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }

	[Serializable]
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}

	public class GUIContent
	{
		internal readonly string text;

		public GUIContent(string text) { this.text = text; }

		public static GUIContent none { get { return new GUIContent(""); } }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	[Serializable]
	public class GUIStyle
	{
		/// An image button (empty text) is clicked by its style's name.
		public string name { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }

		/// Lines of text at about half the font size a character, 1.2 font sizes a line.
		public float CalcHeight(GUIContent content, float width)
		{
			float size = fontSize > 0 ? fontSize : 13;
			int chars = content.text == null ? 0 : content.text.Length;
			float lines = Math.Max(1, (float)Math.Ceiling(chars * size * 0.5f / Math.Max(1f, width - padding.left - padding.right)));
			return lines * size * 1.2f + padding.top + padding.bottom;
		}
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		internal static string clickedLabel;
		internal static string pendingLabel;
		internal static bool inOnGUI;

		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }
		public static int depth { get; set; }

		/// True in OnGUI on the frame after the host clicked this label (StandIn.ClickGui); a button without text by its style's name.
		public static bool Button(Rect position, string text, GUIStyle style) { return inOnGUI && clickedLabel != null && (string.IsNullOrEmpty(text) && style != null ? style.name : text) == clickedLabel; }

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }

		internal static void Reset()
		{
			clickedLabel = pendingLabel = null;
			inOnGUI = false;
			color = Color.white;
			skin = null;
			depth = 0;
		}
	}
}
