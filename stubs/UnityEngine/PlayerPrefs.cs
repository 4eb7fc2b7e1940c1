// Stand-in for Unity's engine (not Unity): PlayerPrefs, kept in $HOME/Library/Application Support/GraveyardShift/PlayerPrefs.txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath {
			get { return Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", "Library", "Application Support", "GraveyardShift", "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath)) {
						int eq = line.IndexOf('=');
						if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return prefs;
			}
		}

		internal static void Unload() { prefs = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			string v;
			int i;
			return Prefs.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) {
			Prefs[key] = value.ToString();
			// Each SetInt writes the whole file at once. Unity keeps changes in memory until Save
			// is called or the application quits.
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Prefs) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines.ToArray());
		}
	}
}
