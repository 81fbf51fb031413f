// Stand-ins for Unity's immediate-mode GUI (Unity 4 API): GUI, GUILayout, GUILayoutOption, GUILayoutUtility, GUIUtility and TextEditor.
// Nothing is drawn or laid out. A button, toggle or grid cell is clicked only when the host said so: Engine.SetGUIClick(text) makes the
// next control showing that text report the click once; Engine.SetGUIText(text) makes the next text field return that text once.
// Windows call their window function, as Unity does while it lays them out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

	public static class GUI
	{
		internal static string s_click, s_text;
		static GUISkin s_skin;

		public delegate void WindowFunction(int id);

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		public static string tooltip = string.Empty;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static GUISkin skin { get { return s_skin ?? (s_skin = new GUISkin { name = "Default" }); } set { s_skin = value; } }

		internal static void Reset()
		{
			s_click = s_text = null;
			s_skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			tooltip = string.Empty;
			matrix = Matrix4x4.identity;
			Event.s_current = null;
			GUIUtility.Reset();
		}

		// Whether the host clicked the control showing this text (or image of that name); a click is used once.
		internal static bool Clicked(string text, Texture image)
		{
			if (s_click == null || !enabled) return false;
			if (s_click == text || image != null && s_click == image.name)
			{
				s_click = null;
				changed = true;
				return true;
			}
			return false;
		}

		internal static string Typed(string text)
		{
			if (s_text == null || !enabled) return text;
			string typed = s_text;
			s_text = null;
			if (typed != text) changed = true;
			return typed;
		}

		internal static int Selected(int selected, string[] texts)
		{
			if (texts != null) for (int i = 0; i < texts.Length; i++) if (Clicked(texts[i], null)) return i;
			return selected;
		}

		internal static int Selected(int selected, GUIContent[] contents)
		{
			if (contents != null) for (int i = 0; i < contents.Length; i++) if (Clicked(contents[i].text, contents[i].image)) return i;
			return selected;
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, Texture image) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, Texture image, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }

		public static void DrawTexture(Rect position, Texture image) { }

		public static bool Button(Rect position, string text) { return Clicked(text, null); }
		public static bool Button(Rect position, Texture image) { return Clicked(null, image); }
		public static bool Button(Rect position, GUIContent content) { return Clicked(content.text, content.image); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(text, null); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(null, image); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(content.text, content.image); }

		public static bool Toggle(Rect position, bool value, string text) { return Clicked(text, null) ? !value : value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return Clicked(content.text, content.image) ? !value : value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Clicked(text, null) ? !value : value; }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return Clicked(content.text, content.image) ? !value : value; }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Selected(selected, texts); }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return Selected(selected, content); }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style) { return Selected(selected, texts); }

		public static string TextField(Rect position, string text) { return Typed(text); }
		public static string TextField(Rect position, string text, int maxLength) { return Typed(text); }
		public static string TextField(Rect position, string text, GUIStyle style) { return Typed(text); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Typed(text); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void EndScrollView(bool handleScrollWheel) { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { func(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { func(id); return clientRect; }

		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_type;
		internal readonly object m_value;

		internal GUILayoutOption(string type, object value) { m_type = type; m_value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text, null); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUI.Clicked(null, image); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content.text, content.image); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text, null); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(null, image); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content.text, content.image); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text, null) ? !value : value; }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.Clicked(content.text, content.image) ? !value : value; }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text, null) ? !value : value; }
		public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content.text, content.image) ? !value : value; }

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Selected(selected, texts); }
		public static int SelectionGrid(int selected, GUIContent[] content, int xCount, params GUILayoutOption[] options) { return GUI.Selected(selected, content); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Selected(selected, texts); }

		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Typed(text); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Typed(text); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Typed(text); }
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.Typed(text); }

		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func(id); return screenRect; }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, params GUILayoutOption[] options) { func(id); return screenRect; }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { func(id); return screenRect; }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() { return new Rect(0f, 0f, 1f, 1f); }
	}

	public static class GUIUtility
	{
		static readonly Dictionary<KeyValuePair<Type, int>, object> s_states = new Dictionary<KeyValuePair<Type, int>, object>();

		public static int keyboardControl { get; set; }
		public static int hotControl { get; set; }

		// Nothing is laid out, so controls get no ids.
		public static int GetControlID(FocusType focus) { return 0; }

		public static object GetStateObject(Type t, int controlID)
		{
			KeyValuePair<Type, int> key = new KeyValuePair<Type, int>(t, controlID);
			object state;
			if (!s_states.TryGetValue(key, out state)) s_states[key] = state = Activator.CreateInstance(t);
			return state;
		}

		internal static void Reset()
		{
			s_states.Clear();
			keyboardControl = hotControl = 0;
		}
	}

	public enum FocusType { Native, Keyboard, Passive }

	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public int pos;
		public int selectPos;

		public void SelectNone() { selectPos = pos; }
	}
}
