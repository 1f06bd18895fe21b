/*
 * Holds one player's game and sound settings as a process-wide singleton built on ConfigFile with
 * the name config.xml. InitInstance builds both sections and loads them. ClearInstance saves
 * before dropping the instance. While no instance exists, the volume getters fall back to the 0.8
 * and 0.5 defaults.
 */
using Lorrevia;
using Lorrevia.GameUtils;
using Lorrevia.GameUtils.Config;
using UnityEngine;
namespace Config {
	internal class GameConfig : ConfigFile
	{
		private const float DefaultSoundVolume = 0.8f;

		private const float DefaultMusicVolume = 0.5f;

		private static GameConfig instance;

		private GameConfigSection gameConfig;

		private SoundConfigSection soundConfig;

		public static GameConfig Instance => instance;

		public static bool Initialized
		{
			get
			{
				if (instance != null)
				{
					return instance.ConfigLoaded;
				}
				return false;
			}
		}

		/// <summary>
		/// Unlike the volume getters, these two read instance without a null check, so they need
		/// InitInstance to have run first.
		/// </summary>
		public static GameConfigSection GameConfigSection => instance.gameConfig;

		public static SoundConfigSection SoundConfig => instance.soundConfig;

		public static float SoundVolume
		{
			get
			{
				if (instance != null)
				{
					return instance.soundConfig.SoundVolume;
				}
				return 0.8f;
			}
		}

		public static float MusicVolume
		{
			get
			{
				if (instance != null)
				{
					return instance.soundConfig.MusicVolume;
				}
				return 0.5f;
			}
		}

		public GameConfig(PlayerIndex playerIndex)
			: base("config.xml", "Config", playerIndex)
		{
			gameConfig = new GameConfigSection();
			AddItem(gameConfig);
			soundConfig = new SoundConfigSection(0.8f, 0.5f);
			AddItem(soundConfig);
		}

		public static void InitInstance(PlayerIndex playerIndex)
		{
			// A second call is ignored even if it passes a different playerIndex, so ClearInstance
			// must run before switching players.
			if (instance == null)
			{
				instance = new GameConfig(playerIndex);
				instance.Load();
			}
		}

		public static void ClearInstance()
		{
			if (instance != null)
			{
				instance.Save();
			}
			instance = null;
		}

		public static void SaveConfig()
		{
			if (instance != null)
			{
				instance.Save();
			}
		}
	}
}
