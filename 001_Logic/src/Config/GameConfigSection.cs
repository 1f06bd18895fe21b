/*
 * Exposes the "Game" settings section as typed properties. Each property reads or writes a named
 * parameter that the constructor registers with a default. Gather and Apply move settings between
 * the section and live state. Vibration is read from Gamepad and pushed back to it. Motion blur
 * turns the AmplifyMotionEffect instance on or off when one exists.
 */
using Lorrevia.GameUtils.Config;
using Lorrevia.Input;
namespace Config {
	internal class GameConfigSection : ConfigSection
	{
		/// <summary>
		/// These are the parameter keys. The accessors and the constructor repeat the same strings
		/// as literals, so renaming a key means changing it in all three places, or GetItem will
		/// look up a name that was never added.
		/// </summary>
		private const string SECTION_TITLE = "Game";

		private const string MOUSE_SENSITIVITY = "MouseSensitivity";

		private const string FIELDOFVIEW = "FOV";

		private const string GAMEPAD_SENSITIVITY = "GamepadSensitivity";

		private const string INVERT_HORIZONTAL = "InvertHorizontal";

		private const string INVERT_VERTICAL = "InvertVertical";

		private const string MOTION_BLUR = "MotionBlur";

		private const string VIEW_BOB = "ViewBob";

		private const string ROTATE_MINIMAP = "RotateMinimap";

		private const string LAST_CHARACTER = "LastCharacter";

		private const string LAST_DIFFICULTY = "LastDifficulty";

		private const string SHOW_TIPS = "ShowTips";

		private const string SPRINT_FOV = "SprintFOV";

		private const string AUTO_HIDE_HUD = "AutoHideHUD";

		private const string HUD_SCALE = "HUDScale";

		private const string SMOOTH_MOUSE = "SmoothMouse";

		private const string AUTO_AIM = "AutoAim";

		private const string HIGHLIGHT_ENEMIES = "HighlightEnemies";

		private const string VIBRATION_ENABLED = "Vibration";

		private const string DAILY_CHALLENGE_VALUE = "DailyChallenge";

		/// <summary>
		/// Each accessor's type argument must match how the constructor created the parameter:
		/// float here and for FOV, GamepadSensitivity and HudScale, bool for the switches, and int
		/// for LastCharacter, LastDifficulty and DailyChallenge.
		/// </summary>
		public float MouseSensitivity
		{
			get
			{
				return GetItem<float>("MouseSensitivity").Value;
			}
			set
			{
				GetItem<float>("MouseSensitivity").Value = value;
			}
		}

		public float FOV
		{
			get
			{
				return GetItem<float>("FOV").Value;
			}
			set
			{
				GetItem<float>("FOV").Value = value;
			}
		}

		public float GamepadSensitivity
		{
			get
			{
				return GetItem<float>("GamepadSensitivity").Value;
			}
			set
			{
				GetItem<float>("GamepadSensitivity").Value = value;
			}
		}

		public bool InvertHorizontal
		{
			get
			{
				return GetItem<bool>("InvertHorizontal").Value;
			}
			set
			{
				GetItem<bool>("InvertHorizontal").Value = value;
			}
		}

		public bool InvertVertical
		{
			get
			{
				return GetItem<bool>("InvertVertical").Value;
			}
			set
			{
				GetItem<bool>("InvertVertical").Value = value;
			}
		}

		public bool MotionBlur
		{
			get
			{
				return GetItem<bool>("MotionBlur").Value;
			}
			set
			{
				GetItem<bool>("MotionBlur").Value = value;
			}
		}

		public bool ViewBob
		{
			get
			{
				return GetItem<bool>("ViewBob").Value;
			}
			set
			{
				GetItem<bool>("ViewBob").Value = value;
			}
		}

		public bool RotateMinimap
		{
			get
			{
				return GetItem<bool>("RotateMinimap").Value;
			}
			set
			{
				GetItem<bool>("RotateMinimap").Value = value;
			}
		}

		public int LastCharacterIndex
		{
			get
			{
				return GetItem<int>("LastCharacter").Value;
			}
			set
			{
				GetItem<int>("LastCharacter").Value = value;
			}
		}

		public int DailyChallengeValue
		{
			get
			{
				return GetItem<int>("DailyChallenge").Value;
			}
			set
			{
				GetItem<int>("DailyChallenge").Value = value;
			}
		}

		/// <summary>
		/// The value is stored as an int and cast in both directions. The constructor's default of
		/// 1 maps to whichever GameDifficulty member has the value 1.
		/// </summary>
		public GameDifficulty LastDifficulty
		{
			get
			{
				return (GameDifficulty)GetItem<int>("LastDifficulty").Value;
			}
			set
			{
				GetItem<int>("LastDifficulty").Value = (int)value;
			}
		}

		public bool ShowTips
		{
			get
			{
				return GetItem<bool>("ShowTips").Value;
			}
			set
			{
				GetItem<bool>("ShowTips").Value = value;
			}
		}

		public bool AutoHideHUD
		{
			get
			{
				return GetItem<bool>("AutoHideHUD").Value;
			}
			set
			{
				GetItem<bool>("AutoHideHUD").Value = value;
			}
		}

		public bool SprintFOV
		{
			get
			{
				return GetItem<bool>("SprintFOV").Value;
			}
			set
			{
				GetItem<bool>("SprintFOV").Value = value;
			}
		}

		/// <summary>
		/// The property name is HudScale, but the parameter key is HUDScale, and only the key is
		/// used for the lookup.
		/// </summary>
		public float HudScale
		{
			get
			{
				return GetItem<float>("HUDScale").Value;
			}
			set
			{
				GetItem<float>("HUDScale").Value = value;
			}
		}

		public bool SmoothMouse
		{
			get
			{
				return GetItem<bool>("SmoothMouse").Value;
			}
			set
			{
				GetItem<bool>("SmoothMouse").Value = value;
			}
		}

		public bool AutoAim
		{
			get
			{
				return GetItem<bool>("AutoAim").Value;
			}
			set
			{
				GetItem<bool>("AutoAim").Value = value;
			}
		}

		public bool HighlightEnemies
		{
			get
			{
				return GetItem<bool>("HighlightEnemies").Value;
			}
			set
			{
				GetItem<bool>("HighlightEnemies").Value = value;
			}
		}

		public bool VibrationEnabled
		{
			get
			{
				return GetItem<bool>("Vibration").Value;
			}
			set
			{
				GetItem<bool>("Vibration").Value = value;
			}
		}

		/// <summary>
		/// Registers the section's parameters with their defaults, for example FOV 65.5, both
		/// sensitivities 0.5 and HUDScale 1, with vibration, motion blur and auto aim on.
		/// </summary>
		public GameConfigSection()
			: base("Game")
		{
			AddItem(ConfigParameter.CreateBoolParameter("Vibration", b: true));
			AddItem(ConfigParameter.CreateBoolParameter("InvertHorizontal", b: false));
			AddItem(ConfigParameter.CreateBoolParameter("InvertVertical", b: false));
			AddItem(ConfigParameter.CreateBoolParameter("MotionBlur", b: true));
			AddItem(ConfigParameter.CreateFloatParameter("FOV", value: 65.5f));
			AddItem(ConfigParameter.CreateFloatParameter("MouseSensitivity", value: 0.5f));
			AddItem(ConfigParameter.CreateFloatParameter("GamepadSensitivity", value: 0.5f));
			AddItem(ConfigParameter.CreateBoolParameter("ViewBob", b: true));
			AddItem(ConfigParameter.CreateBoolParameter("RotateMinimap", b: false));
			AddItem(ConfigParameter.CreateIntParameter("LastCharacter", 0));
			AddItem(ConfigParameter.CreateIntParameter("LastDifficulty", 1));
			AddItem(ConfigParameter.CreateBoolParameter("ShowTips", b: true));
			AddItem(ConfigParameter.CreateBoolParameter("AutoHideHUD", b: false));
			AddItem(ConfigParameter.CreateFloatParameter("HUDScale", 1f));
			AddItem(ConfigParameter.CreateBoolParameter("SprintFOV", b: true));
			AddItem(ConfigParameter.CreateBoolParameter("SmoothMouse", b: false));
			AddItem(ConfigParameter.CreateBoolParameter("HighlightEnemies", b: true));
			AddItem(ConfigParameter.CreateIntParameter("DailyChallenge", 0));
			AddItem(ConfigParameter.CreateBoolParameter("AutoAim", b: true));
		}

		/// <summary>
		/// Calls base.Gather first and then overwrites Vibration with Gamepad.VibrationEnabled, so
		/// the item ends up holding the live gamepad state whatever the base step set.
		/// </summary>
		protected override void Gather()
		{
			base.Gather();
			GetItem<bool>("Vibration").Value = Gamepad.VibrationEnabled;
		}

		/// <summary>
		/// Motion blur is applied only when an AmplifyMotionEffect instance exists. With none, this
		/// step is skipped and the stored MotionBlur value is left as it is.
		/// </summary>
		public override void Apply()
		{
			if (AmplifyMotionEffect.Instance != null)
			{
				AmplifyMotionEffect.Instance.enabled = MotionBlur;
			}
			base.Apply();
			// Pushes the stored vibration flag back to Gamepad, which is the reverse of what
			// Gather does.
			Gamepad.VibrationEnabled = GetItem<bool>("Vibration").Value;
			// Set to true on every Apply, regardless of any setting in this section.
			RoomScript.EnableCullingOnFight = true;
		}
	}
}
