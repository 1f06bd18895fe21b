/*
 * Walks the menus, settings, gallery, high scores and HUD panels with simulated gamepad input,
 * checking what the panels show and the state they change. Tests start either from MainMenu, which
 * boots and signs in with A, or from Stage, which sets up the player singletons and an arcade run
 * directly before loading the stage scene. Every wait goes through RunUntil, and every press goes
 * through Tap, which first waits for a panel that is not fading. Dispose clears the singletons
 * Stage sets up and resets the engine before deleting the temporary save folder.
 */
using System;
using System.IO;
using System.Linq;
using Logic.CharacterClasses;
using Logic.Mode;
using Lorrevia.Game.Scores;
using Lorrevia.Game.WiiU;
using Lorrevia.GameUtils.Mode;
using UnityEngine;
using Xunit;

// The menus and the HUD's panels: each loaded from its asset by the panel manager of the host's
// scenes and worked with the gamepad.
public class UiTests : IDisposable
{
	/// <summary>
	/// A unique folder under the temp path for each test instance, so configs and runs saved by one
	/// test are not read by another.
	/// </summary>
	private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "ui-tests-" + Guid.NewGuid().ToString("N"));

	public UiTests()
	{
		// Reset comes first so the data path and the registered scenes apply to a clean engine.
		EngineLoop.Reset();
		EngineLoop.PersistentDataPath = saveFolder;
		Scenes.Register();
	}

	public void Dispose()
	{
		// The per-player singletons and the game manager's setup and main player are cleared
		// before the engine reset, so the next test begins without them.
		Config.GameConfig.ClearInstance();
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		GameManager.Clear();
		GameManager.ClearMainPlayer();
		EngineLoop.Reset();
		if (Directory.Exists(saveFolder))
		{
			Directory.Delete(saveFolder, true);
		}
	}

	/// <summary>
	/// Gives the current panel's name only when it is not fading, and null otherwise.
	/// </summary>
	private static string Panel()
	{
		PanelManager panels = PanelManager.Instance;
		return panels != null && panels.CurrentPanel != null && !panels.IsFading ? panels.CurrentPanel.name : null;
	}

	/// <summary>
	/// The condition is checked before each frame, so one that already holds costs no frame; after
	/// 1200 frames it is asserted once more, and the message names what was awaited and the current
	/// panel.
	/// </summary>
	private static void RunUntil(Func<bool> done, string what)
	{
		for (int i = 0; i < 1200 && !done(); i++)
		{
			EngineLoop.Frame();
		}
		Assert.True(done(), what + " never came (panel " + Panel() + ")");
	}

	// Presses a button once the panels are still, and lets the press be handled.
	private static void Tap(GamePadButton button)
	{
		RunUntil(() => Panel() != null, "a still panel");
		WiiUGamePad.Tap(button);
		EngineLoop.Frames(2);
	}

	/// <summary>
	/// Each button is tapped in order, each after its own wait for a still panel, then this waits
	/// for the named panel; with no buttons it only waits, as after a scene load.
	/// </summary>
	private static void Open(string panel, params GamePadButton[] buttons)
	{
		foreach (GamePadButton button in buttons)
		{
			Tap(button);
		}
		RunUntil(() => Panel() == panel, panel);
		// A panel switched to in one frame starts its scripts in the next.
		EngineLoop.Frame();
	}

	/// <summary>
	/// Tests read the highlighted button through the UI camera's selected object; this returns null
	/// when nothing is selected.
	/// </summary>
	private static string Selected()
	{
		return UICamera.selectedObject != null ? UICamera.selectedObject.name : null;
	}

	/// <summary>
	/// Transform.Find gives null for a wrong path, so the GetComponent call then throws and the
	/// test fails at that point.
	/// </summary>
	private static string Text(string path)
	{
		return PanelManager.Instance.CurrentPanel.transform.Find(path).GetComponent<UILabel>().text;
	}

	// Boot, then the player signs in with A on the start screen.
	private static void MainMenu()
	{
		EngineLoop.LoadScene(Scenes.First);
		// With no buttons, this only waits for the start screen to appear after the load.
		Open("UI/Menu/PressAToStart");
		Open("UI/Menu/MainMenu", GamePadButton.A);
	}

	// A run of the apprentice on Normal, on the host's stage with its HUD, as the menus start it.
	private static StageScript Stage()
	{
		EngineLoop.LoadScene(Scenes.First);
		EngineLoop.Frame();
		// Main player, then that player's config, stats and unlocks, then a setup with class 0 on
		// Normal, StartGame and PrepareNextRound, all before the stage scene loads.
		GameManager.SetMainPlayer(PlayerIndex.One);
		Config.GameConfig.InitInstance(PlayerIndex.One);
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		GameManager.SetSetup(new ArcadeGameSetup(PlayerIndex.One) { CharacterClass = CharacterClassManager.GetClass(0), Difficulty = GameDifficulty.Normal });
		GameManager.StartGame();
		GameManager.PrepareNextRound();
		EngineLoop.LoadScene("Stage");
		// Both the HUD panel and the Playing state are awaited, so tests begin with a running
		// stage.
		RunUntil(() => Panel() == Scenes.HudPanel && StageScript.Instance.State == StageScript.StageState.Playing, "the HUD");
		return StageScript.Instance;
	}

	[Fact]
	public void MainMenuButtonsLeadWhereTheCodeSays()
	{
		MainMenu();
		// 02_Start is selected when the main menu opens.
		Assert.Equal("02_Start", Selected());

		Open("UI/Menu/SelectCharacter", GamePadButton.A);
		Open("UI/Menu/MainMenu", GamePadButton.B);
		Open("UI/Menu/Gallery", GamePadButton.Down, GamePadButton.A);
		Open("UI/Menu/MainMenu", GamePadButton.B);
		// Back on the main menu the selection stays on Gallery, so one Down reaches Settings.
		Open("UI/Menu/Settings", GamePadButton.Down, GamePadButton.A);
		Open("UI/Menu/MainMenu", GamePadButton.B);
		// B on the main menu goes back to the start screen.
		Open("UI/Menu/PressAToStart", GamePadButton.B);
	}

	[Fact]
	public void SettingsPanelsChangeTheirValuesAndKeepThem()
	{
		MainMenu();
		// From a freshly opened main menu, Settings is two steps below Start.
		Open("UI/Menu/Settings", GamePadButton.Down, GamePadButton.Down, GamePadButton.A);

		// Sound: one step up from 0.8; music one step up from 0.5, which the jukebox eases to.
		Open("UI/Menu/SoundSettings", GamePadButton.Down, GamePadButton.A);
		Tap(GamePadButton.Right);
		// The label shows the volume as a percentage: 0.8 plus one step is 0.9, shown as 90.
		Assert.Equal("90", Text("Rows/01_Sound/Value"));
		Tap(GamePadButton.Down);
		Tap(GamePadButton.Right);
		// The 180 frames give the jukebox time to ease its channel volume before it is read.
		EngineLoop.Frames(180);
		Assert.Equal(0.6f, Config.GameConfig.MusicVolume, 3);
		// Channel0's volume is expected to equal the music volume scaled by the jukebox's own
		// volume.
		Assert.Equal(0.6f * JukeboxScript.Instance.Volume, JukeboxScript.Instance.transform.Find("Channel0").audio.volume, 3);
		Open("UI/Menu/Settings", GamePadButton.B);

		// Game: the field of view a step wider (shown as horizontal degrees), no view bobbing.
		Open("UI/Menu/ConsoleGameSettings", GamePadButton.Up, GamePadButton.A);
		Tap(GamePadButton.Down);
		Tap(GamePadButton.Right);
		// The label shows 85, while the reload below checks the stored value of 70.125.
		Assert.Equal("85", Text("Rows/02_FOV/Value"));
		Tap(GamePadButton.Down);
		Tap(GamePadButton.Down);
		// The second Down from FOV reaches the view-bob toggle, and A turns it off, as the reload
		// confirms.
		Tap(GamePadButton.A);
		Open("UI/Menu/Settings", GamePadButton.B);

		// Controls: the vertical look inverted (up past Back, from the first of the binds).
		Open("UI/Menu/ConsoleControlSettings", GamePadButton.Down, GamePadButton.Down, GamePadButton.Down, GamePadButton.A);
		for (int i = 0; i < 4; i++)
		{
			Tap(GamePadButton.Up);
		}
		Tap(GamePadButton.A);
		Open("UI/Menu/Settings", GamePadButton.B);

		// Graphics: the next quality level and no ambient occlusion, applied.
		int quality = (QualitySettings.GetQualityLevel() + 1) % QualitySettings.names.Length;
		// The starting value is recorded so the test checks for a flip, whichever way it began.
		bool occlusion = Config.GlobalConfig.Instance.AmbientOcclusion;
		Open("UI/Menu/WiiUGraphicsSettings", GamePadButton.Up, GamePadButton.A);
		// Right raises the quality, four Downs and A toggle ambient occlusion, and two more Downs
		// and A apply both.
		Tap(GamePadButton.Right);
		for (int i = 0; i < 4; i++)
		{
			Tap(GamePadButton.Down);
		}
		Tap(GamePadButton.A);
		Tap(GamePadButton.Down);
		Tap(GamePadButton.Down);
		Tap(GamePadButton.A);
		Open("UI/Menu/Settings", GamePadButton.B);
		Assert.Equal(quality, Config.GlobalConfig.GraphicsConfig.Quality);
		Assert.Equal(!occlusion, Config.GlobalConfig.Instance.AmbientOcclusion);

		// The player's settings come back from the saved file.
		Config.GameConfig.ClearInstance();
		Config.GameConfig.InitInstance(PlayerIndex.One);
		RunUntil(() => Config.GameConfig.Initialized, "the config");
		Assert.Equal(0.9f, Config.GameConfig.SoundConfig.SoundVolume, 3);
		Assert.Equal(70.125f, Config.GameConfig.GameConfigSection.FOV, 3);
		Assert.False(Config.GameConfig.GameConfigSection.ViewBob);
		Assert.True(Config.GameConfig.GameConfigSection.InvertVertical);
		// Only the vertical axis was toggled, so the horizontal one stays uninverted.
		Assert.False(Config.GameConfig.GameConfigSection.InvertHorizontal);
	}

	[Fact]
	public void ControlsBindChangesThePlayersButton()
	{
		StageScript stage = Stage();
		bool jumped = false;
		stage.PlayerMove.OnJump += () => jumped = true;
		// Jump is bind index 2, reached through the manager rather than through the test's
		// objects, and Dispose does not reset it, so its input is restored in finally.
		Lorrevia.Input.Controller.GameControllerBinds jump = Lorrevia.Input.Controller.GameControllerManager.Binds[2];
		Lorrevia.Input.ButtonInputState input = jump.Input;
		try
		{
			// From the pause menu: Jump, the third bind, goes on the d-pad's up.
			Open("UI/Hud/Pause", GamePadButton.Plus);
			Open("UI/Menu/Settings", GamePadButton.Down, GamePadButton.A);
			Open("UI/Menu/ConsoleControlSettings", GamePadButton.Down, GamePadButton.Down, GamePadButton.Down, GamePadButton.A);
			// Two Downs from the first bind reach Jump; A opens the rebind dialog, and the Up that
			// follows becomes the new button.
			Open("UI/Menu/InputMapDialog", GamePadButton.Down, GamePadButton.Down, GamePadButton.A);
			Open("UI/Menu/ConsoleControlSettings", GamePadButton.Up);
			Assert.Equal(Localization.Get("Jump") + ": Dpad up", Text("Binds/00_02/Label"));
			Open("UI/Menu/Settings", GamePadButton.B);
			Open("UI/Hud/Pause", GamePadButton.B);
			Open(Scenes.HudPanel, GamePadButton.B);

			// After the rebind, A no longer jumps, while d-pad up does.
			Tap(GamePadButton.A);
			Assert.False(jumped);
			Tap(GamePadButton.Up);
			Assert.True(jumped);
		}
		finally
		{
			jump.Input = input;
		}
	}

	// Held through the rebind dialog's fade, "Hold B to skip" leaves the dialog and nothing more.
	[Fact]
	public void AButtonHeldThroughAFadeMakesNoNewPress()
	{
		MainMenu();
		Open("UI/Menu/Settings", GamePadButton.Down, GamePadButton.Down, GamePadButton.A);
		Open("UI/Menu/ConsoleControlSettings", GamePadButton.Down, GamePadButton.Down, GamePadButton.Down, GamePadButton.A);
		Open("UI/Menu/InputMapDialog", GamePadButton.A);
		// B is held without a release; the dialog closes on it, and the 100 frames check that the
		// held button opens nothing more on the controls panel.
		WiiUGamePad.Press(GamePadButton.B);
		RunUntil(() => Panel() == "UI/Menu/ConsoleControlSettings", "the controls");
		EngineLoop.Frames(100);
		Assert.Equal("UI/Menu/ConsoleControlSettings", Panel());
		// B is released, and a frame passes, so the next Open's B tap is a fresh press.
		WiiUGamePad.Release(GamePadButton.B);
		EngineLoop.Frame();
		Open("UI/Menu/Settings", GamePadButton.B);
	}

	[Fact]
	public void CharacterChoiceRefusesLockedClassesAndDifficultiesAndStartsTheRun()
	{
		MainMenu();
		Open("UI/Menu/SelectCharacter", GamePadButton.A);

		// Past the two apprentices the classes are still locked: Continue does nothing.
		Assert.Equal("Item 00", Selected());
		Tap(GamePadButton.Right);
		Tap(GamePadButton.Right);
		// Two steps right land on a locked class, and A leaves the panel where it is.
		Tap(GamePadButton.A);
		Assert.Equal("UI/Menu/SelectCharacter", Panel());

		// Hard needs a Normal win first.
		Tap(GamePadButton.Left);
		Tap(GamePadButton.Left);
		// X steps the difficulty: one press shows Hard, and two more reach Easy by way of Endless.
		Tap(GamePadButton.X);
		Assert.Equal(Localization.Get("DIFFICULTY_HARD"), Text("Difficulty/Value"));
		Open("UI/Menu/Dialog", GamePadButton.A);
		Assert.Equal(Localization.Get("HardLocked"), Text("Text"));
		Open("UI/Menu/SelectCharacter", GamePadButton.A);

		// Endless, then Easy: the run starts.
		Tap(GamePadButton.X);
		Tap(GamePadButton.X);
		// StageLoader appearing shows the run has started; the chosen setup is then read back from
		// the game manager.
		Open("UI/Menu/StageLoader", GamePadButton.A);
		ArcadeGameSetup setup = (ArcadeGameSetup)GameManager.CurrentSetup;
		Assert.Equal(GameDifficulty.Easy, setup.Difficulty);
		Assert.Equal("ClassApprentice", setup.CharacterClass.Id);
	}

	[Fact]
	public void HighScoresPageABoard()
	{
		MainMenu();
		string board = LeaderboardHelper.LeaderboardName(CharacterClassManager.GetClass(0), GameDifficulty.Normal);
		WUNA_Ranking ranking = new GameObject("Rivals").AddComponent<WUNA_Ranking>();
		ranking.m_PiaLib = false;
		// Uploads 25 scores, id 1 scoring 1000 up to id 25 scoring 25000, each awaited before the
		// next, on a board ordered descending.
		for (int i = 1; i <= 25; i++)
		{
			WUNA_Ranking.UPLOADRANK_ARG arg = new WUNA_Ranking.UPLOADRANK_ARG();
			arg.param.category = WiiULeaderboardManager.Category(board);
			arg.param.score = (uint)(i * 1000);
			arg.param.orderBy = (byte)WUNA_Ranking.ORDER_BY.BY_DESC;
			arg.uniqueId = (ulong)i;
			bool uploaded = false;
			arg.callback = (ok, net, rc) => uploaded = ok;
			ranking.UploadAsync(arg);
			RunUntil(() => uploaded, "the upload");
		}

		Open("UI/Menu/Gallery", GamePadButton.Down, GamePadButton.A);
		Open("UI/Menu/HighScores", GamePadButton.A);
		// Pages hold ten rows: row 00 has 25,000 at position 1, and row 09 has 16,000; the page
		// fills in over frames.
		RunUntil(() => Text("Grid/Row 00/Score") == "25,000", "the first page");
		Assert.Equal("1", Text("Grid/Row 00/Position"));
		Assert.Equal("16,000", Text("Grid/Row 09/Score"));

		// R moves to the next page, which starts at position 11 with 15,000, and L moves back.
		Tap(GamePadButton.R);
		RunUntil(() => Text("Grid/Row 00/Score") == "15,000", "the second page");
		Assert.Equal("11", Text("Grid/Row 00/Position"));
		Tap(GamePadButton.L);
		RunUntil(() => Text("Grid/Row 00/Score") == "25,000", "the first page again");
	}

	[Fact]
	public void GalleryListsShowWhatIsUnlocked()
	{
		MainMenu();
		// Lore0 is unlocked before opening, so the first lore entry shows its title and the second
		// stays locked.
		UnlockManager.Instance.UnlockLore("Lore0");
		Open("UI/Menu/Gallery", GamePadButton.Down, GamePadButton.A);

		Open("UI/Menu/UnlockPanel", GamePadButton.Down, GamePadButton.A);
		Transform icons = PanelManager.Instance.CurrentPanel.transform.Find("ScrollView");
		// One icon for each item that is not hidden.
		Assert.Equal(UnlockManager.Instance.UnlockItemList.Count(item => !item.IsHidden), icons.childCount);
		UnlockManager.UnlockItem first = UnlockManager.Instance.UnlockItemList[0];
		Assert.Equal(Localization.Get(first.Id), Text("Card/Name"));
		Tap(GamePadButton.Right);
		Assert.Equal(Localization.Get(UnlockManager.Instance.UnlockItemList[1].Id), Text("Card/Name"));
		Open("UI/Menu/Gallery", GamePadButton.B);

		Open("UI/Menu/LoreList", GamePadButton.Down, GamePadButton.A);
		Assert.Equal("01 - " + Localization.Get("LoreTitle0"), Text("ScrollView/00/Label"));
		// A locked entry gets a colour tag prefix and the locked text in place of its title.
		Assert.Equal("[707070]02 - " + Localization.Get("PerkLocked"), Text("ScrollView/01/Label"));
		Open("UI/Menu/Lore", GamePadButton.A);
		Assert.Equal(Localization.Get("LoreTitle0"), Text("Title"));
		// The page's text is awaited, not read at once, because it appears over frames.
		RunUntil(() => Text("Text") == Localization.Get("Lore0"), "the page's text");
		Open("UI/Menu/LoreList", GamePadButton.A);
		// Down and A pick the locked second entry, which answers with a dialog.
		Open("UI/Menu/Dialog", GamePadButton.Down, GamePadButton.A);
		Assert.Equal(Localization.Get("PerkLockedDesc"), Text("Text"));
	}

	[Fact]
	public void PerkChoiceAppliesTheChosenPerk()
	{
		StageScript stage = Stage();
		PlayerPerks perks = stage.PlayerLogic.PlayerPerks;
		// One available upgrade lets Y open the perk choice.
		perks.PerkUpgradesAvailable = 1f;

		Open("UI/Hud/Upgrade", GamePadButton.Y);
		Assert.Equal(StageScript.StageState.Paused, stage.State);
		Transform buttons = PanelManager.Instance.CurrentPanel.transform.Find("Grid");
		Assert.Equal(stage.PlayerLogic.PerkSelection, buttons.childCount);

		// The second offer is taken; its button shows the perk's image, named after the perk.
		Transform offer = buttons.GetChild(1);
		// The offered perk is looked up by the sprite name of its button's image.
		PlayerPerks.PlayerPerk chosen = perks.GetPerk(offer.Find("Image").GetComponent<UISprite>().spriteName);
		Assert.Equal(Localization.Get(chosen.Id), offer.Find("Name").GetComponent<UILabel>().text);
		int level = chosen.Level;
		Tap(GamePadButton.Right);
		// Right moves to the second button, and A takes it and returns to the HUD.
		Open(Scenes.HudPanel, GamePadButton.A);

		Assert.Equal(level + 1, chosen.Level);
		// The single upgrade is spent, and the perk is counted once as offered and once as
		// selected.
		Assert.Equal(0f, perks.PerkUpgradesAvailable);
		Assert.Equal(StageScript.StageState.Playing, stage.State);
		int offered, selected;
		GameStats.GetPerkStats(chosen.Id, out offered, out selected);
		Assert.Equal(1, offered);
		Assert.Equal(1, selected);
	}

	[Fact]
	public void PauseMenuResumesAndSavesAndQuits()
	{
		StageScript stage = Stage();

		Open("UI/Hud/Pause", GamePadButton.Plus);
		Assert.Equal(StageScript.StageState.Paused, stage.State);
		// A on the pause menu's first button resumes play.
		Open(Scenes.HudPanel, GamePadButton.A);
		Assert.Equal(StageScript.StageState.Playing, stage.State);

		Open("UI/Hud/Pause", GamePadButton.Plus);
		Tap(GamePadButton.Down);
		Tap(GamePadButton.Down);
		Assert.Equal("03_SaveQuit", Selected());
		// Tapped directly, without Tap's following frames; the wait below covers the change to the
		// main menu scene.
		WiiUGamePad.Tap(GamePadButton.A);
		RunUntil(() => Application.loadedLevelName == "MainMenu" && Panel() == "UI/Menu/MainMenu", "the main menu");
		bool? saved = null;
		// The save check answers through a callback, so the test waits for its value.
		StageScript.IsSaveAvailable(available => saved = available);
		RunUntil(() => saved.HasValue, "the save check");
		Assert.True(saved.Value);
	}

	[Fact]
	public void MessageBoxReturnsItsAnswerToTheCallback()
	{
		MainMenu();
		bool? answer = null;

		PanelManager.Instance.ShowDialog("Title", "Question", ok => answer = ok);
		RunUntil(() => Panel() == "UI/Menu/Dialog", "the dialog");
		Assert.Equal("Question", Text("Text"));
		// A dialog shows the No button, and B answers false.
		Assert.True(PanelManager.Instance.CurrentPanel.transform.Find("02_No").gameObject.activeSelf);
		Open("UI/Menu/MainMenu", GamePadButton.B);
		Assert.False(answer);

		PanelManager.Instance.ShowMessageBox("Title", "Message", ok => answer = ok);
		RunUntil(() => Panel() == "UI/Menu/Dialog", "the message box");
		// A message box hides No, and A answers true.
		Assert.False(PanelManager.Instance.CurrentPanel.transform.Find("02_No").gameObject.activeSelf);
		Open("UI/Menu/MainMenu", GamePadButton.A);
		Assert.True(answer);
	}
}
