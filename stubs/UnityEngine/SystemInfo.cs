// Stand-in for the engine: SystemInfo and Screen (the console and its TV screen).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Cafe OS"; }
		}
	}

	public static class Screen
	{
		// The console's TV output has one mode, the current one.
		private static Resolution current = new Resolution { width = 1280, height = 720, refreshRate = 60 };

		public static int width
		{
			get { return current.width; }
		}

		public static int height
		{
			get { return current.height; }
		}

		public static bool fullScreen { get; set; } = true;

		public static Resolution currentResolution
		{
			get { return current; }
		}

		public static Resolution[] resolutions
		{
			get { return new[] { current }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
			fullScreen = fullscreen;
		}

		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}
}
