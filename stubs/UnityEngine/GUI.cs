// Stand-in for Unity's engine (not Unity): GUI and GUIUtility, immediate-mode controls recorded by GUIRecorder (no drawing).
using System;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin current, fallback;

		public static GUISkin skin {
			get {
				if (current != null) return current;
				if (fallback == null) fallback = new GUISkin();
				return fallback;
			}
			set { current = value; }
		}

		public static Color color = Color.white, contentColor = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Reset() {
			current = null;
			color = contentColor = Color.white;
			depth = 0;
			matrix = Matrix4x4.identity;
		}

		public static void Label(Rect position, string text) { Draw("label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", position, text, style); }
		public static void Label(Rect position, Texture image) { Draw("label", position, Name(image), null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Draw("label", position, Name(image), style); }

		public static void Box(Rect position, string text) { Draw("box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("box", position, text, style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Draw("box", position, Name(image), style); }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style) {
			return GUIRecorder.Clicked(Draw("button", position, text, style));
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, "", null); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) {
			Draw("group", position, text, style);
			GUILayoutUtility.BeginClip(position);
		}
		public static void EndGroup() { GUILayoutUtility.End(true); }

		/// <summary>
		/// These three are empty here. Unity's DragWindow makes the window draggable, FocusControl
		/// moves keyboard focus and SetNextControlName names the next control.
		/// </summary>
		public static void DragWindow(Rect position) {}
		public static void FocusControl(string name) {}
		public static void SetNextControlName(string name) {}

		internal static GUIRecorder.Control Draw(string kind, Rect position, string text, GUIStyle style) {
			return GUIRecorder.Add(kind, text, style == null ? "" : style.name, GUILayoutUtility.Absolute(position));
		}

		internal static string Name(Texture image) { return image == null ? "" : image.name; }

		internal static string Text(string text, Texture image) { return string.IsNullOrEmpty(text) ? Name(image) : text; }

		internal static float Width(string text, Texture image) {
			int n = 0;
			if (text != null)
				foreach (string line in text.Split('\n')) n = Math.Max(n, line.Length);
			// Width is estimated as 8 px per character of the longest line plus the image width;
			// Unity measures text with the style's font.
			return n * 8 + (image == null ? 0 : image.width);
		}
	}

	public class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot) {
			double rad = angle * Math.PI / 180;
			float c = (float)Math.Cos(rad), s = (float)Math.Sin(rad);
			AroundPivot(c, -s, s, c, pivot);
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { AroundPivot(scale.x, 0, 0, scale.y, pivot); }

		static void AroundPivot(float a, float b, float c, float d, Vector2 p) {
			Matrix4x4 m = Matrix4x4.identity;
			m.m00 = a; m.m01 = b; m.m10 = c; m.m11 = d;
			m.m03 = p.x - a * p.x - b * p.y;
			m.m13 = p.y - c * p.x - d * p.y;
			GUI.matrix = m * GUI.matrix;
		}
	}
}
