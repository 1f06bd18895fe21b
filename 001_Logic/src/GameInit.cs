/*
 * A persistent bootstrap object. It sets up the platform, config, controllers, preloading and
 * localization once per run, then drives the per-frame device and platform updates. Awake keeps
 * only the first instance. DontDestroyOnLoad lets that object and its coroutines survive scene
 * loads. A sign-out of the main player tears down game state and returns to the main menu.
 */
using Config;
using Logic.Amulets;
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.Game.WiiU;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using Lorrevia.Input.Controller;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameInit : MonoBehaviour
{
	/// <summary>
	/// Per-slot font mapping: UpdateFonts points each targetFont at the WiiU font of this set or of
	/// a substitute set.
	/// </summary>
	[Serializable]
	public class FontSet
	{
		public UIFont targetFont;
		public UIFont keyboardFont;
		public UIFont steamControllerFont;
		public UIFont gamepadFont;
		public UIFont xboxOneFont;
		public UIFont PS4Font;
		public UIFont FuzeFont;
		public UIFont WiiUFont;
	}

	private static GameInit instance;

	public string GameName = "RogueFPS";

	public FontSet[] Fonts = new FontSet[0];

	public int ChineseFontIndex = -1;

	public List<Shader> grabPassShaders;

	private bool showCursor = true;

	/// <summary>
	/// Static, so the one-time setup in Awake runs only once per process.
	/// </summary>
	private static bool initialized = false;

	private bool isDemo;

	private bool loadedAssetCacheShaders;

	private bool gamepadInput;

	private bool steamControllerInput;

	private float lastControllerFontUpdate;

	private float lastCursorClip;

	private float lastFPSUpdate;

	private int lastFrameCount;

	private float lastMemoryUpdate;

	private float lastMouseMove;

	private Vector3 lastMousePosition;

	public static GameInit Instance
	{
		get
		{
			return instance;
		}
	}

	public bool IsDemo
	{
		get
		{
			return isDemo;
		}
	}

	private void Awake()
	{
		// Any later GameInit destroys itself at once and skips setup, so only the first one stays
		// alive.
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		if (!initialized)
		{
			Debug.Log("GameInit.Awake");
			// A 1x1 fully transparent texture becomes the hardware cursor, so the system cursor
			// draws nothing.
			Texture2D blankCursor = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			blankCursor.SetPixel(0, 0, new Color(0f, 0f, 0f, 0f));
			Cursor.SetCursor(blankCursor, Vector2.zero, CursorMode.Auto);
			// If platform setup fails, the rest of setup, the initialized flag and
			// DontDestroyOnLoad are all skipped; InitializePlatform below always returns true.
			if (!this.InitializePlatform())
			{
				return;
			}
			GlobalConfig.LoadConfig();
			GameControllerManager.Init();
			this.DelayedInit();
			this.InitLocalization();
			initialized = true;
			PlatformInterface.Instance.SignedOut += OnSignedOut;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.UpdateFonts();
	}

	/// <summary>
	/// Calls the DummyInit of the weapon, enemy and asset managers during startup, logging start
	/// and end times only in the editor.
	/// </summary>
	private void DelayedInit()
	{
		if (UnityEngine.Application.isEditor)
		{
			Debug.Log("Preload start:" + Time.realtimeSinceStartup);
		}
		WeaponDefinitionManager.DummyInit();
		EnemyDefinitionManager.DummyInit();
		AssetCache.DummyInit();
		if (UnityEngine.Application.isEditor)
		{
			Debug.Log("Preload end:" + Time.realtimeSinceStartup);
		}
	}

	/// <summary>
	/// Update calls this every frame outside the editor. Each call caps maximumLOD at 300 on every
	/// listed shader. The first call also merges in the shaders of the GrabPassShaders asset,
	/// skipping ones already listed. Merged shaders are capped on the next call, because the cap
	/// loop runs before the merge.
	/// </summary>
	private void FixGrabPass()
	{
		foreach (Shader grabPassShader in this.grabPassShaders)
		{
			grabPassShader.maximumLOD = 300;
		}
		if (!this.loadedAssetCacheShaders)
		{
			ShaderList shaderList = AssetCache.Load<ShaderList>("GrabPassShaders");
			foreach (Shader shader in shaderList.Shaders)
			{
				bool alreadyListed = false;
				foreach (Shader grabPassShader in this.grabPassShaders)
				{
					if (grabPassShader == shader)
					{
						alreadyListed = true;
						break;
					}
				}
				if (!alreadyListed)
				{
					this.grabPassShaders.Add(shader);
				}
			}
			this.loadedAssetCacheShaders = true;
		}
	}

	private void ClearGrabPass()
	{
		foreach (Shader grabPassShader in this.grabPassShaders)
		{
			// Lifts the LOD cap set by FixGrabPass.
			grabPassShader.maximumLOD = int.MaxValue;
		}
	}

	private bool InitializePlatform()
	{
		WiiUPlatformInterface.Init();
		WiiUGamepadManager.Init();
		gamepadInput = true;
		PlatformInterface.Instance.InitStatManager();
		PlatformInterface.Instance.InitAwardManager();
		UnityEngine.WiiUCore.gamePadSource = WiiUGamePadViewSource.TVCursor;
		if (Lorrevia.Game.PlatformInterface.Instance.LeaderboardManager != null)
		{
			Lorrevia.Game.PlatformInterface.Instance.LeaderboardManager.SortMode = Lorrevia.Game.Scores.SortModes.Descending;
		}
		return true;
	}

	private void CheckGamepadDisconnect()
	{
		if (GameManager.MainPlayerIndex.HasValue && PanelManager.Instance != null)
		{
			ISignedInGamer gamer = PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value);
			// Acts only when the main player has an assigned gamepad (not -1) that reports
			// disconnected.
			if (gamer != null && gamer.MainGamepad.HasValue && (int)gamer.MainGamepad.Value != -1 && !Gamepad.Instance(gamer.MainGamepad.Value).Connected)
			{
				if (StageScript.HasInstance)
				{
					StageScript stage = StageScript.Instance;
					if (stage.State != StageScript.StageState.Paused)
					{
						stage.Pause();
					}
				}
				// This runs every frame while the gamepad is disconnected, so the panel name check
				// stops the panel being pushed again. It also waits out fades and the stage
				// loader.
				if (!PanelManager.Instance.IsFading && (PanelManager.Instance.CurrentPanel == null || (PanelManager.Instance.CurrentPanel.name != "UI/Menu/GamepadDisconnected" && PanelManager.Instance.CurrentPanel.name != "UI/Menu/StageLoader")))
				{
					Debug.Log("Loading Gamepad disconnected panel - Previous panel: " + (PanelManager.Instance.CurrentPanel != null ? PanelManager.Instance.CurrentPanel.name : "none"));
					PanelManager.Instance.Push("UI/Menu/GamepadDisconnected");
				}
			}
		}
	}

	private void OnSignedOut(PlayerIndex playerIndex, ISignedInGamer gamer)
	{
		if (GameManager.MainPlayerIndex.HasValue)
		{
			if (playerIndex == GameManager.MainPlayerIndex.Value)
			{
				StartCoroutine(SignedOutCoroutine());
			}
		}
	}

	private IEnumerator SignedOutCoroutine()
	{
		Debug.Log("Signing out Main player");
		yield return new WaitForEndOfFrame();
		Debug.Log("Clearing game");
		// Resets timeScale to 1 before clearing game, player, input and per-player singletons and
		// loading MainMenu.
		Time.timeScale = 1f;
		GameManager.Clear();
		GameManager.ClearMainPlayer();
		InputManager.ClearIndices();
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		GameConfig.ClearInstance();
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.Default;
		UnityEngine.Application.LoadLevel("MainMenu");
		// This object survives the load, so the coroutine continues and shows the sign-out message
		// a frame later.
		yield return new WaitForEndOfFrame();
		PanelManager.Instance.ShowMessageBox(Localization.Get("SignedOutTitle"), Localization.Get("SignedOutText"));
	}

	private void OnApplicationQuit()
	{
		if (GamepadManager.Instance != null)
		{
			GamepadManager.Instance.Dispose();
		}
		if (PlatformInterface.Instance != null)
		{
			PlatformInterface.Instance.Dispose();
		}
	}

	private void InitLocalization()
	{
		UnityEngine.TextAsset textAsset = Resources.Load<UnityEngine.TextAsset>("Languages/Languages");
		Localization.LoadCSV(textAsset);
		Localization.language = "English";
	}

	public bool GamepadInput
	{
		get
		{
			return this.gamepadInput;
		}
	}

	private void CheckVSync()
	{
		QualitySettings.vSyncCount = 0;
	}

	private void Update()
	{
		this.CheckVSync();
		if (PlatformInterface.Instance != null)
		{
			PlatformInterface.Instance.Update();
		}
		// Keyboard and gamepad are polled before InputManager.Update in the same frame, and the
		// disconnect check runs last.
		if (!UnityEngine.Application.isEditor)
		{
			this.FixGrabPass();
		}
		Keyboard.Instance.UpdateStatus();
		Gamepad.UpdateStatus();
		InputManager.Instance.Update();
		this.CheckGamepadDisconnect();
	}

	public bool ShowCursor
	{
		get
		{
			return this.showCursor;
		}
		set
		{
			this.showCursor = value;
		}
	}

	/// <summary>
	/// Hides the cursor when it is locked or ShowCursor is false. Otherwise it shows the cursor and
	/// hides it after 1.5 s without movement: a last move at 10.0 s hides it from 11.5 s.
	/// </summary>
	private void CheckHideMouse()
	{
		if (Screen.lockCursor || !this.ShowCursor)
		{
			Screen.showCursor = false;
			return;
		}
		Vector3 mousePosition = UnityEngine.Input.mousePosition;
		if (mousePosition != this.lastMousePosition)
		{
			this.lastMousePosition = mousePosition;
			this.lastMouseMove = Time.realtimeSinceStartup;
		}
		if (Time.realtimeSinceStartup - this.lastMouseMove >= 1.5f)
		{
			Screen.showCursor = false;
		}
		else
		{
			Screen.showCursor = true;
		}
	}

	private void OnApplicationFocus(bool hasFocus)
	{
	}

	private void OnSettingsChanged()
	{
	}

	/// <summary>
	/// Sets each slot's replacement to the WiiU font of its own set. When the language is Chinese,
	/// every other slot uses the ChineseFontIndex set instead; when it is Polish, every other slot
	/// uses set 0. The language is read at call time, and Awake calls this after InitLocalization
	/// sets English.
	/// </summary>
	private void UpdateFonts()
	{
		bool isChinese = false;
		bool isPolish = false;
		Debug.Log("Loading localization");
		isChinese = (Localization.language == "Chinese");
		isPolish = (Localization.language == "Polish");
		Debug.Log("Localization Loaded");
		int fontCount = this.Fonts.Length;
		for (int i = 0; i < fontCount; i++)
		{
			FontSet fontSet = this.Fonts[i];
			FontSet sourceSet = fontSet;
			if (isChinese && i != this.ChineseFontIndex)
			{
				sourceSet = this.Fonts[this.ChineseFontIndex];
			}
			if (isPolish && i != 0)
			{
				sourceSet = this.Fonts[0];
			}
			fontSet.targetFont.replacement = sourceSet.WiiUFont;
		}
	}
}
