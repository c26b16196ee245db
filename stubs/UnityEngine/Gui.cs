// Part of a plain stand-in for the Unity engine's API, written for this build: the immediate-mode GUI (GUI,
// GUILayout, GUILayoutUtility, GUIStyle, GUISkin) and the GUIText component. Nothing is drawn and no input reaches a control: buttons return false,
// toggles, fields and sliders return the value they were given.
using System;

namespace UnityEngine
{
	[Serializable]
	public sealed class GUIStyle
	{
		public string name { get; set; } = "";

		public GUIStyle() { }

		/// <summary>A style named by a string, as Unity looks it up in the current skin.</summary>
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}

	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
		public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
		public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
		public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
		public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
		public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
		public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider { get; set; } = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalSlider { get; set; } = new GUIStyle { name = "verticalslider" };
		public GUIStyle verticalSliderThumb { get; set; } = new GUIStyle { name = "verticalsliderthumb" };
		public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { name = "horizontalscrollbar" };
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollview" };
		public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

		GUIStyle[] Builtin { get { return new[] { box, label, textField, textArea, button, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, verticalScrollbar, scrollView }; } }
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in Builtin) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null) foreach (GUIStyle s in customStyles) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
		/// <summary>The named style; an unknown name gets a plain style of that name (Unity logs a warning and
		/// draws with a fallback).</summary>
		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName) ?? new GUIStyle { name = styleName ?? "" }; }
	}

	public sealed class GUILayoutOption
	{
	}

	public class GUI
	{
		static GUISkin s_Skin;
		/// <summary>The current skin (a built-in default one until a script sets another).</summary>
		public static GUISkin skin
		{
			get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); }
			set { s_Skin = value; }
		}
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";
		internal static void ResetState()
		{
			s_Skin = null; color = backgroundColor = contentColor = Color.white; enabled = true; changed = false; depth = 0; tooltip = "";
		}

		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static void Space(float pixels) { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
	}

	public class GUILayoutUtility
	{
		static Rect s_Last;
		static Rect Take(Rect r) { s_Last = r; return r; }
		public static Rect GetRect(float width, float height, GUIStyle style) { return Take(new Rect(0f, 0f, width, height)); }
	}

	// ---------------------------------------------------------------- GUIElement components

	public class GUIElement : Behaviour
	{
	}

	public sealed class GUIText : GUIElement
	{
	}
}
