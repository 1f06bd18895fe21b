/*
 * Holds settings that are created without a player index. These are a general section, a graphics
 * section and four rendering switches stored directly on the ConfigFile named global_config.xml.
 * Static SaveConfig and LoadConfig act on the single instance.
 */
using Lorrevia.GameUtils.Config;
namespace Config {
	internal class GlobalConfig : ConfigFile
	{
		private const float DefaultSoundVolume = 0.8f;

		private const float DefaultMusicVolume = 0.5f;

		private const string AMBIENT_OCCLUSION = "AmbientOcclusion";

		private const string ANTIALIASING = "Antialiasing";

		private const string FORCE_FORWARD = "ForceForwardRendering";

		private const string WATER_REFLECTION = "WaterReflection";

		private static GlobalConfig instance;

		private GraphicsConfigSection graphicsConfig;

		private GeneralConfigSection generalConfig;

		public static GlobalConfig Instance => instance;

		public static GraphicsConfigSection GraphicsConfig => instance.graphicsConfig;

		public static GeneralConfigSection GeneralConfig => instance.generalConfig;

		public bool Antialiasing
		{
			get
			{
				return GetItem<bool>("Antialiasing").Value;
			}
			set
			{
				GetItem<bool>("Antialiasing").Value = value;
			}
		}

		public bool AmbientOcclusion
		{
			get
			{
				return GetItem<bool>("AmbientOcclusion").Value;
			}
			set
			{
				GetItem<bool>("AmbientOcclusion").Value = value;
			}
		}

		public bool WaterReflections
		{
			get
			{
				return GetItem<bool>("WaterReflection").Value;
			}
			set
			{
				GetItem<bool>("WaterReflection").Value = value;
			}
		}

		public bool ForceForwardRendering
		{
			get
			{
				return GetItem<bool>("ForceForwardRendering").Value;
			}
			set
			{
				GetItem<bool>("ForceForwardRendering").Value = value;
			}
		}

		/// <summary>
		/// The instance is created when the type is first used, so Instance, SaveConfig and
		/// LoadConfig never see null. The constructor shown makes no Load call, so reading the file
		/// is left to LoadConfig.
		/// </summary>
		static GlobalConfig()
		{
			instance = new GlobalConfig();
		}

		public GlobalConfig()
			: base("global_config.xml", "Config")
		{
			generalConfig = new GeneralConfigSection();
			AddItem(generalConfig);
			graphicsConfig = new GraphicsConfigSection();
			AddItem(graphicsConfig);
			// These four flags sit on the file itself rather than in a section. Ambient occlusion
			// and antialiasing default to on, while forward rendering and water reflection default
			// to off.
			AddItem(ConfigParameter.CreateBoolParameter(AMBIENT_OCCLUSION, b: true));
			AddItem(ConfigParameter.CreateBoolParameter(FORCE_FORWARD, b: false));
			AddItem(ConfigParameter.CreateBoolParameter("Antialiasing", b: true));
			AddItem(ConfigParameter.CreateBoolParameter(WATER_REFLECTION, b: false));
		}

		public static void SaveConfig()
		{
			instance.Save();
		}

		public static void LoadConfig()
		{
			instance.Load();
		}
	}
}
