// Stand-in for Unity's engine (not Unity): GUIStyle, GUIStyleState, GUISkin and GUIContent, data only; a style is known by its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
	}

	public class GUIStyle
	{
		public string name = "";
		public float fixedWidth, fixedHeight;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onFocused = new GUIStyleState();

		public GUIStyle() {}

		public GUIStyle(GUIStyle other) {
			name = other.name; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			normal = other.normal; hover = other.hover; focused = other.focused;
			onNormal = other.onNormal; onHover = other.onHover; onFocused = other.onFocused;
		}

		public static GUIStyle none { get { return new GUIStyle(); } }

		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		internal static GUIStyle Named(string name) {
			GUIStyle s = new GUIStyle();
			s.name = name;
			return s;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = GUIStyle.Named("box"), button = GUIStyle.Named("button");
		public List<GUIStyle> customStyles = new List<GUIStyle>();

		/// <summary>
		/// An unknown name here builds a new style and adds it to customStyles, so later lookups
		/// return that same style. Unity's GetStyle adds nothing to the skin for a missing name.
		/// </summary>
		public GUIStyle GetStyle(string styleName) {
			if (box != null && box.name == styleName) return box;
			if (button != null && button.name == styleName) return button;
			foreach (GUIStyle s in customStyles)
				if (s != null && s.name == styleName) return s;
			GUIStyle made = GUIStyle.Named(styleName);
			customStyles.Add(made);
			return made;
		}
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public Texture image;

		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
	}
}
