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
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static bool fullScreen { get; set; } = true;
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
	}
}
