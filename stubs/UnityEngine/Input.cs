// Stand-in for Unity's engine (not Unity): Input, fed by the host (PressKey, PressMouse, mousePosition) and stepped once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static List<KeyCode> queued = new List<KeyCode>(), down = new List<KeyCode>(), up = new List<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		public static void PressKey(KeyCode key) { queued.Add(key); }
		public static void PressMouse(int button) { queued.Add(KeyCode.Mouse0 + button); }

		internal static void Step() {
			up = down;
			down = queued;
			queued = new List<KeyCode>();
		}

		internal static void Clear() {
			queued.Clear();
			down.Clear();
			up.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool anyKeyDown { get { return down.Count > 0; } }

		/// <summary>
		/// The down list is replaced on every Step, so a press is seen for exactly one frame.
		/// GetKey therefore acts like GetKeyDown, unlike Unity, where GetKey stays true for as long
		/// as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		static KeyCode Parse(string name) {
			string n = name.ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n) {
				case "-": return KeyCode.Minus;
				case "=": return KeyCode.Equals;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode k;
			if (Enum.TryParse(n.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
