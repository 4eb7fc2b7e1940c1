// Stand-in for Unity's engine (not Unity): GUIRecorder, the host's view of the GUI: the controls drawn each frame and the interactions queued for the next GUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUIRecorder
	{
		public class Control
		{
			public string kind, text, style;
			public Rect rect;
			public Color color;
		}

		class Act
		{
			public char kind;
			public string text;
			public int n;
			public float v;
		}

		public static List<Control> Last = new List<Control>();
		static List<Control> drawn = new List<Control>();
		static List<Act> queued = new List<Act>(), live = new List<Act>();

		public static void Click(string text, int n) { Queue('c', text, n < 1 ? 1 : n, 0); }
		public static void Select(string text) { Queue('s', text, 1, 0); }
		public static void Type(string text) { Queue('t', text, 1, 0); }
		public static void Slide(float v, int n) { Queue('v', "", n < 1 ? 1 : n, v); }

		static void Queue(char kind, string text, int n, float v) {
			Act a = new Act();
			a.kind = kind; a.text = text ?? ""; a.n = n; a.v = v;
			queued.Add(a);
		}

		public static void BeginFrame() {
			live = queued;
			queued = new List<Act>();
			drawn = new List<Control>();
			GUI.Reset();
			GUILayoutUtility.Reset();
			Event.current.type = EventType.Repaint;
		}

		public static void EndFrame() {
			Last = drawn;
			live.Clear();
		}

		public static void Clear() {
			queued.Clear();
			live.Clear();
			drawn = new List<Control>();
			Last = new List<Control>();
			GUI.Reset();
			GUILayoutUtility.Reset();
		}

		internal static Control Add(string kind, string text, string style, Rect rect) {
			Control c = new Control();
			c.kind = kind; c.text = text ?? ""; c.style = style ?? ""; c.rect = rect; c.color = GUI.color;
			drawn.Add(c);
			return c;
		}

		internal static bool Clicked(Control c) {
			string key = c.text.Trim() != "" ? c.text.Trim() : c.style;
			bool hit = false;
			for (int i = live.Count - 1; i >= 0; i--) {
				Act a = live[i];
				if (a.kind == 'c' && a.text.Trim() == key && --a.n == 0) {
					live.RemoveAt(i);
					hit = true;
				}
			}
			return hit;
		}

		internal static int Selected(string[] items) {
			for (int i = 0; i < live.Count; i++) {
				if (live[i].kind != 's') continue;
				for (int k = 0; k < items.Length; k++) {
					if ((items[k] ?? "").Trim() == live[i].text.Trim()) {
						live.RemoveAt(i);
						return k;
					}
				}
			}
			return -1;
		}

		internal static string Typed() {
			Act a = Take('t');
			return a == null ? null : a.text;
		}

		internal static bool Slid(out float v) {
			Act a = live.Find(x => x.kind == 'v');
			v = a == null ? 0 : a.v;
			if (a == null || --a.n > 0) return false;
			live.Remove(a);
			return true;
		}

		static Act Take(char kind) {
			for (int i = 0; i < live.Count; i++) {
				if (live[i].kind != kind) continue;
				Act a = live[i];
				live.RemoveAt(i);
				return a;
			}
			return null;
		}
	}
}
