// The host example: plays Unity's part. It registers the scenes that Scenes.cs builds in code and runs the
// frame loop from commands typed on standard input (see README.md, `help`).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Unity's Mono gave the home folder as the Personal folder, where CrossPlatform keeps profiles and saves.
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Environment.GetEnvironmentVariable("HOME"));
		Scenes.Register();
		Application.LoadLevel(0);
		// One frame runs before any command, so the first scene has run a frame before the first
		// command.
		Engine.Frame();
		string line;
		// The loop ends on a quit request or at end of input, when ReadLine gives null.
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			// A bad argument, such as an unknown key name or a missing number, throws; the message
			// is printed and the loop reads the next line.
			try { Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message + " (help lists the commands)"); }
		}
	}

	public static void Run(string line)
	{
		// Splitting into at most two parts keeps everything after the command word as one
		// argument, so "click Save game" passes "Save game".
		string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "frames": Frames(int.Parse(rest)); break;
			case "wait":
				// Invariant culture makes "0.5" parse the same under any locale.
				float seconds = float.Parse(rest, CultureInfo.InvariantCulture);
				// There are two deadlines, one on the game clock and one on the real clock. For
				// example, "wait 2" at Time.time 10 runs frames until 12.
				float end = Time.time + seconds, realEnd = Time.realtimeSinceStartup + seconds;
				// While paused (timeScale 0) the game clock stands still: then wait by the real clock.
				while (Time.time < end && (Time.timeScale > 0 || Time.realtimeSinceStartup < realEnd) && !Engine.quitRequested) Engine.Frame();
				break;
			case "gui":
				foreach (GUIRecorder.Control c in GUIRecorder.Last)
					Console.WriteLine(c.kind + ": " + c.text + (c.style != "" ? " [" + c.style + "]" : ""));
				break;
			case "click":
				int n = Nth(ref rest);
				// The click is only queued; it takes effect in the GUI pass of the frame run next.
				GUIRecorder.Click(rest, n);
				Engine.Frame();
				break;
			case "select": GUIRecorder.Select(rest); Engine.Frame(); break;
			// A literal backslash-n becomes a newline, so one command line can type several lines.
			case "type": GUIRecorder.Type(rest.Replace("\\n", "\n")); Engine.Frame(); break;
			case "slide":
				int nth = Nth(ref rest);
				GUIRecorder.Slide(float.Parse(rest, CultureInfo.InvariantCulture), nth);
				Engine.Frame();
				break;
			case "key":
				// Key names ignore case, so "key escape" gives KeyCode.Escape.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Frames(2);
				break;
			case "mouse":
				string[] xy = rest.Split(' ');
				// Exactly two numbers separated by a single space are needed; anything else throws
				// and is reported by Main.
				Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
				Engine.Frame();
				break;
			case "tile":
				string[] t = rest.Split(' ');
				// Tile X maps to world X and tile Y to world Z, at height 0. With squareSize (2,
				// 2), "tile 3 4" gives (6, 0, 8).
				Vector3 world = new Vector3(int.Parse(t[0]) * Grid.squareSize.x, 0, int.Parse(t[1]) * Grid.squareSize.y);
				Input.mousePosition = Camera.main.WorldToScreenPoint(world);
				Input.PressMouse(0);
				Frames(2);
				break;
			case "objects":
				foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
					if (go.active && (rest == "" || go.name.Contains(rest)))
						Console.WriteLine(go.name + " " + go.transform.position);
				break;
			case "quit": Engine.quitRequested = true; break;
			case "help":
				Console.WriteLine("frames N | wait S | gui | click TEXT [#n] | select TEXT | type TEXT | slide V [#n] | key NAME | mouse X Y | tile X Y | objects [TEXT] | quit");
				break;
			default: Console.WriteLine("unknown command: " + words[0] + " (help lists them)"); break;
		}
	}

	// A trailing " #n" picks the n-th matching control (from 1).
	static int Nth(ref string rest)
	{
		int n;
		// For example, "Okay #2" leaves rest "Okay" and returns 2. Without " #", or with no number
		// after it, rest stays whole and 1 is returned.
		int hash = rest.LastIndexOf(" #");
		if (hash < 0 || !int.TryParse(rest.Substring(hash + 2), out n)) return 1;
		rest = rest.Substring(0, hash);
		return n;
	}

	static void Frames(int n)
	{
		// Stops early once a frame requests quit.
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
	}
}
