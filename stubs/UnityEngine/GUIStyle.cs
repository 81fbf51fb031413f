// Stand-ins for UnityEngine.GUIStyle, GUIStyleState, GUISkin and GUIContent (Unity 4 API): nothing is drawn; styles store their
// settings, a skin finds its styles by name, and CalcSize measures text at a fixed advance (0.6 of the font size a character, 1.2 a line).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public static GUIContent none { get { return new GUIContent(); } }
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;

		public static GUIStyle none { get { return new GUIStyle(); } }

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : font != null ? font.fontSize : 13;
			string[] lines = (content != null ? content.text ?? string.Empty : string.Empty).Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			return new Vector2(longest * size * 0.6f, lines.Length * size * 1.2f);
		}
	}

	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();

		public Font font = new Font("Arial");
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };

		public GUIStyle FindStyle(string styleName)
		{
			if (string.Equals(styleName, box.name, System.StringComparison.OrdinalIgnoreCase)) return box;
			if (string.Equals(styleName, label.name, System.StringComparison.OrdinalIgnoreCase)) return label;
			string key = styleName.ToLowerInvariant();
			GUIStyle made;
			if (!m_styles.TryGetValue(key, out made)) m_styles[key] = made = new GUIStyle { name = styleName };
			return made;
		}

		public GUIStyle GetStyle(string styleName) { return FindStyle(styleName); }
	}
}
