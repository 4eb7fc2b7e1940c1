using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host example does, with a fresh HOME and the game's statics as they were before any run.
public static class Host
{
	static Dictionary<FieldInfo, object> initial;

	public static void Start(int level = 0)
	{
		// Each start uses a new empty folder, with HOME and XDG_DOCUMENTS_DIR both pointing at it.
		string home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gs-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(home);
		Environment.SetEnvironmentVariable("HOME", home);
		Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", home);
		Engine.Reset();
		RestoreStatics();
		Scenes.Register();
		Application.LoadLevel(level);
		Engine.Frame();
	}

	// The game keeps its state in statics: put back the values they had before the first test ran.
	static void RestoreStatics()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Profile).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				// Runs each static constructor first, so the snapshot holds initialized values,
				// not defaults.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initial[f] = Copy(f.GetValue(null));
			}
		}
		// Restores a copy, so a test that changes a collection leaves the snapshot as it was.
		foreach (KeyValuePair<FieldInfo, object> p in initial) p.Key.SetValue(null, Copy(p.Value));
	}

	static object Copy(object v)
	{
		// Only the collection is new; its elements and other reference values stay shared.
		if (v is Array) return ((Array)v).Clone();
		// Needs a constructor taking the collection, as List<T> and Dictionary<K, V> have.
		if ((v is IList || v is IDictionary) && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
		return v;
	}

	// A new graveyard from the title menu, played into the main scene; the welcome popup answered as a veteran or not.
	public static void NewGame(bool tutorial)
	{
		Start();
		Do("click Start", "frames 2", "type Bob\\n", "frames 2", "type Yard\\n", "frames 2", "click Ok", "wait 4.5");
		Do(tutorial ? "click This is my first time playing" : "click I'm a seasoned graveyard veteran", "frames 5");
	}

	// Runs the action as on a machine whose culture writes a decimal comma.
	public static void WithCommaCulture(Action action)
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { action(); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
	}

	public static List<string> Texts()
	{
		return GUIRecorder.Last.Select(c => c.text).ToList();
	}

	public static bool Shows(string text)
	{
		// Only text in GUIRecorder.Last counts, and it must match whole.
		return GUIRecorder.Last.Any(c => c.text == text);
	}

	public static string DataPrefix
	{
		get { return CrossPlatform.DataPrefix; }
	}
}
