// Stand-in for Unity's engine (not Unity): GUILayout, GUILayoutOption and GUILayoutUtility with a naive layout (24 px lines, areas and groups stack).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal int kind;
		internal float value;

		internal GUILayoutOption(int kind, float value) { this.kind = kind; this.value = value; }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(0, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(1, height); }
		public static GUILayoutOption MinWidth(float width) { return new GUILayoutOption(2, width); }
		public static GUILayoutOption MaxHeight(float height) { return new GUILayoutOption(3, height); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(4, expand ? 1 : 0); }

		public static void Label(string text, params GUILayoutOption[] options) { Show("label", text, null, null, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Show("label", text, null, style, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Show("label", null, image, null, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Show("label", null, image, style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			Show("label", content.text, content.image, style, options);
		}

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Show("box", text, null, style, options); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Show("button", text, null, null, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Show("button", text, null, style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Show("button", null, image, style, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) {
			return Show("button", content.text, content.image, null, options);
		}
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) {
			return Show("button", content.text, content.image, style, options);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, text, null, options); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) {
			return Show("toggle", text, null, style, options) ? !value : value;
		}

		static bool Show(string kind, string text, Texture image, GUIStyle style, GUILayoutOption[] options) {
			Rect r = GUILayoutUtility.Place(GUI.Width(text, image), 1, style, options);
			GUIRecorder.Control c = GUI.Draw(kind, r, GUI.Text(text, image), style);
			return (kind == "button" || kind == "toggle") && GUIRecorder.Clicked(c);
		}

		public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) {
			return Grid("toolbar", selected, texts, texts.Length, style, options);
		}
		public static int Toolbar(int selected, GUIContent[] contents, GUIStyle style, params GUILayoutOption[] options) {
			return Grid("toolbar", selected, Texts(contents), contents.Length, style, options);
		}
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) {
			return Grid("selectiongrid", selected, texts, xCount, style, options);
		}
		public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] options) {
			return Grid("selectiongrid", selected, Texts(contents), xCount, null, options);
		}

		static string[] Texts(GUIContent[] contents) {
			string[] texts = new string[contents.Length];
			for (int i = 0; i < contents.Length; i++) texts[i] = contents[i] == null ? "" : GUI.Text(contents[i].text, contents[i].image);
			return texts;
		}

		static int Grid(string kind, int selected, string[] texts, int xCount, GUIStyle style, GUILayoutOption[] options) {
			int cols = Math.Max(1, Math.Min(xCount, texts.Length)), rows = Math.Max(1, (texts.Length + cols - 1) / cols);
			float w = 0;
			foreach (string t in texts) w = Math.Max(w, GUI.Width(t, null));
			GUI.Draw(kind, GUILayoutUtility.Place(w * cols, rows, style, options), string.Join("|", texts), style);
			int picked = GUIRecorder.Selected(texts);
			return picked < 0 ? selected : picked;
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			float v;
			// The value changes only through GUIRecorder, clamped into the range whichever end is
			// larger, and the slider is 100 px wide before options. Unity changes the value as the
			// thumb is dragged.
			if (GUIRecorder.Slid(out v)) value = Math.Max(Math.Min(leftValue, rightValue), Math.Min(Math.Max(leftValue, rightValue), v));
			GUI.Draw("slider", GUILayoutUtility.Place(100, 1, null, options), value.ToString(CultureInfo.InvariantCulture), null);
			return value;
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return Edit("textfield", text, options); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return Edit("textarea", text, options); }

		static string Edit(string kind, string text, GUILayoutOption[] options) {
			string typed = GUIRecorder.Typed();
			// Typed text is appended at the end, with newlines dropped for a text field; Unity
			// inserts at the cursor and handles deletion and selection.
			if (typed != null) text = (text ?? "") + (kind == "textfield" ? typed.Replace("\n", "") : typed);
			GUI.Draw(kind, GUILayoutUtility.Place(GUI.Width(text, null), 1, null, options), text, null);
			return text;
		}

		public static void Space(float pixels) { GUILayoutUtility.Space(pixels); }
		/// <summary>
		/// Does nothing; Unity's FlexibleSpace takes up leftover space and pushes neighbouring
		/// controls apart.
		/// </summary>
		public static void FlexibleSpace() {}

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, "", null); }
		public static void BeginArea(Rect screenRect, GUIStyle style) { BeginArea(screenRect, "", style); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) {
			GUI.Draw("area", screenRect, text, style);
			GUILayoutUtility.BeginClip(screenRect);
		}
		public static void EndArea() { GUILayoutUtility.End(true); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GUILayoutUtility.Begin(true, false, Vector2.zero, options); }
		/// <summary>
		/// This overload and BeginVertical's style overload drop the style, whereas Unity draws the
		/// group's background from it.
		/// </summary>
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginHorizontal(options); }
		public static void EndHorizontal() { GUILayoutUtility.End(false); }

		public static void BeginVertical(params GUILayoutOption[] options) { GUILayoutUtility.Begin(false, false, Vector2.zero, options); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { BeginVertical(options); }
		public static void EndVertical() { GUILayoutUtility.End(false); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			GUILayoutUtility.Begin(false, true, scrollPosition, options);
			// Returns scrollPosition unchanged and draws no scrollbars; Unity returns the position
			// as the user scrolls.
			return scrollPosition;
		}
		public static void EndScrollView() { GUILayoutUtility.End(true); }

		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) {
			GUI.Draw("window", clientRect, text, null);
			GUILayoutUtility.BeginClip(clientRect);
			try {
				func(id);
			} finally {
				GUILayoutUtility.End(true);
			}
			// func runs at once and clientRect comes back as given; Unity's layout window sizes
			// itself to its contents.
			return clientRect;
		}
	}

	public class GUILayoutUtility
	{
		// A layout group: controls go at (x + cx, y) across or (x, y + cy) down, in coordinates whose origin is (ox, oy) on screen.
		// Clip groups (areas, windows, GUI groups, scroll views) start a new origin; those that advance take space in their parent.
		class Group
		{
			public float ox, oy, px, py, x, y, w, cx, cy, extent, fixedH = -1;
			public bool across, clip, advance;
		}

		static List<Group> stack = new List<Group>();
		static Rect last;

		static Group Top { get { if (stack.Count == 0) Reset(); return stack[stack.Count - 1]; } }

		internal static void Reset() {
			stack.Clear();
			Group root = new Group();
			root.w = Screen.width;
			stack.Add(root);
			last = new Rect();
		}

		public static Rect GetLastRect() { return last; }

		public static Rect GetRect(GUIContent content, GUIStyle style) { return Place(GUI.Width(content.text, content.image), 1, style, null); }

		internal static Rect Absolute(Rect r) { return new Rect(r.x + Top.ox, r.y + Top.oy, r.width, r.height); }

		internal static Rect Place(float width, int rows, GUIStyle style, GUILayoutOption[] options) {
			Group g = Top;
			float w = g.across ? width : g.w, h = 24 * rows;
			if (style != null && style.fixedWidth > 0) w = style.fixedWidth;
			if (style != null && style.fixedHeight > 0) h = style.fixedHeight * rows;
			Apply(options, ref w, ref h);
			last = g.across ? new Rect(g.x + g.cx, g.y, w, h) : new Rect(g.x, g.y + g.cy, w, h);
			Advance(g, w, h);
			return last;
		}

		static void Apply(GUILayoutOption[] options, ref float w, ref float h) {
			if (options == null) return;
			foreach (GUILayoutOption o in options) {
				// ExpandWidth (kind 4) matches no branch, so it never stretches a control as it
				// would in Unity.
				if (o.kind == 0) w = o.value;
				else if (o.kind == 1) h = o.value;
				else if (o.kind == 2) w = Math.Max(w, o.value);
				else if (o.kind == 3 && h > o.value) h = o.value;
			}
		}

		static void Advance(Group g, float w, float h) {
			if (g.across) {
				g.cx += w;
				g.extent = Math.Max(g.extent, h);
			} else {
				g.cy += h;
				g.extent = Math.Max(g.extent, w);
			}
		}

		internal static void Space(float pixels) {
			if (Top.across) Top.cx += pixels;
			else Top.cy += pixels;
		}

		internal static void Begin(bool across, bool scroll, Vector2 scrollPosition, GUILayoutOption[] options) {
			Group p = Top, g = new Group();
			g.across = across; g.clip = scroll; g.advance = true;
			g.px = p.across ? p.x + p.cx : p.x;
			g.py = p.across ? p.y : p.y + p.cy;
			g.w = p.across ? Math.Max(0, p.w - p.cx) : p.w;
			Apply(options, ref g.w, ref g.fixedH);
			g.ox = p.ox; g.oy = p.oy;
			if (scroll) {
				g.ox += g.px - scrollPosition.x;
				g.oy += g.py - scrollPosition.y;
			} else {
				g.x = g.px;
				g.y = g.py;
			}
			stack.Add(g);
		}

		internal static void BeginClip(Rect r) {
			Group p = Top, g = new Group();
			g.clip = true;
			g.ox = p.ox + r.x; g.oy = p.oy + r.y; g.w = r.width;
			stack.Add(g);
		}

		internal static void End(bool clip) {
			while (stack.Count > 1) {
				Group g = Top;
				if (g.clip && !clip) return;
				stack.RemoveAt(stack.Count - 1);
				if (g.advance) {
					float w = g.across ? g.cx : g.w, h = g.fixedH >= 0 ? g.fixedH : g.across ? g.extent : g.cy;
					last = new Rect(g.px, g.py, w, h);
					Advance(Top, w, h);
				}
				if (g.clip == clip) return;
			}
		}
	}
}
