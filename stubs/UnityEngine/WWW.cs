// Stand-in for Unity's engine (not Unity): WWW, reads "file://" URLs from disk at once (no network).
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		string err;
		Texture2D tex;

		public WWW(string url) {
			if (!url.StartsWith("file://")) { err = "Cannot connect to destination host: " + url; return; }
			string path = url.Substring(7);
			if (!File.Exists(path)) { err = "Couldn't open file " + path; return; }
			tex = new Texture2D(8, 8);
			tex.LoadImage(File.ReadAllBytes(path));
		}

		public bool isDone { get { return true; } }
		public string error { get { return err; } }
		public Texture2D texture { get { return tex; } }
	}
}
