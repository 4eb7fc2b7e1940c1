// Stand-in for Unity's engine (not Unity): Screen, a 1024x768 window by default, and Resolution.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		static int w = 1024, h = 768;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen;
		public static bool showCursor = true;

		public static Resolution currentResolution { get { return Make(w, h); } }

		public static Resolution[] resolutions {
			get {
				return new Resolution[] { Make(800, 600), Make(1024, 768), Make(1280, 720), Make(1280, 800), Make(1600, 900), Make(1920, 1080) };
			}
		}

		/// <summary>
		/// Every Resolution here has refreshRate 0, and preferredRefreshRate below is ignored;
		/// Unity reports and uses real refresh rates.
		/// </summary>
		static Resolution Make(int width, int height) {
			Resolution r = new Resolution();
			r.width = width;
			r.height = height;
			return r;
		}

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) {
			w = width;
			h = height;
			fullScreen = fullscreen;
		}

		internal static void Reset() {
			w = 1024;
			h = 768;
			fullScreen = false;
			showCursor = true;
		}
	}
}
