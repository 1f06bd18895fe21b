// Stand-in for the engine: QualitySettings, RenderSettings and Cursor (hold their values).
namespace UnityEngine
{
	public static class QualitySettings
	{
		/// <summary>
		/// A fixed list here; Unity reads these names from the project's quality settings.
		/// </summary>
		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int vSyncCount { get; set; } = 1;
		public static float lodBias { get; set; } = 1f;
		public static ColorSpace activeColorSpace { get; set; } = ColorSpace.Gamma;

		private static int level = 2;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			level = Mathf.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static Color ambientLight { get; set; } = Color.gray;
	}

	public static class Cursor
	{
		/// <summary>
		/// Does nothing in this stub; Unity changes the cursor image.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public static class WiiUCore
	{
		public static WiiUGamePadViewSource gamePadSource { get; set; }
		public static bool homeMenuEnabled { get; set; } = true;
	}
}
