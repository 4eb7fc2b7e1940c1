// Stand-in for Unity's engine (not Unity): Application (scene loading through Engine, data path, platform, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		static string data;

		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) {
			int index = Engine.SceneIndex(name);
			if (index >= 0) Engine.RequestLoad(index);
			else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}

		public static void Quit() { Engine.quitRequested = true; }

		/// <summary>
		/// Settable here and found by searching parent folders for a solution file; Unity's
		/// dataPath is read-only.
		/// </summary>
		public static string dataPath {
			get {
				if (data == null) data = Path.Combine(Checkout(Directory.GetCurrentDirectory()) ?? Checkout(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory(), "Assets");
				return data;
			}
			set { data = value; }
		}

		static string Checkout(string dir) {
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, "GraveyardShift.slnx"))) return d.FullName;
			return null;
		}
	}
}
