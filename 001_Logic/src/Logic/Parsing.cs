namespace Logic
{
	/// <summary>
	/// Localization keys for enum values shown in the HUD.
	/// </summary>
	public static class Parsing
	{
		/// <summary>
		/// Temple gives "ThemeTemple".
		/// </summary>
		public static string GetThemeText(RoomThemes theme)
		{
			return "Theme" + theme.ToString();
		}
	}
}
