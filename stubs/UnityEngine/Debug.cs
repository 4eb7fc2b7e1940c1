// Stand-in for Unity's engine (not Unity): Debug, printing log:/warning:/error: lines on standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Console.WriteLine("log: " + Text(message)); }
		/// <summary>
		/// The context is ignored here; Unity's editor Console uses it to highlight that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
	}
}
