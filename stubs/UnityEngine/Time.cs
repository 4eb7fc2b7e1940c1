// Stand-in for Unity's engine (not Unity): Time, a fixed frame step (Engine.frameStep) scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double t, real;
		static int frames;

		public static float timeScale = 1;
		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return Engine.frameStep * timeScale; } }
		public static float fixedDeltaTime { get { return Engine.frameStep; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frames; } }

		internal static void Advance() {
			t += deltaTime;
			real += Engine.frameStep;
			frames++;
		}

		internal static void Reset() {
			t = real = 0;
			frames = 0;
			timeScale = 1;
		}
	}
}
