/*
 * Drives the game from its first scene through the start screen, main menu and character choice
 * onto a playing stage, using only simulated gamepad taps and stepping the engine frame by frame.
 * Each test gets a reset engine and its own temporary save folder, set before the scenes are
 * registered and deleted in Dispose; the helpers poll a condition for up to 1200 frames and then
 * assert it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start: the host's scenes, from the first one through the menus onto the stage, on the gamepad.
public class StartTests : IDisposable
{
	private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));

	public StartTests()
	{
		EngineLoop.Reset();
		EngineLoop.PersistentDataPath = saveFolder;
		Scenes.Register();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		if (Directory.Exists(saveFolder))
		{
			Directory.Delete(saveFolder, true);
		}
	}

	private static void RunUntil(Func<bool> done, string what)
	{
		for (int i = 0; i < 1200 && !done(); i++)
		{
			EngineLoop.Frame();
		}
		Assert.True(done(), what + " never came (scene " + Application.loadedLevelName + ", panel " + Panel() + ")");
	}

	private static string Panel()
	{
		PanelManager panels = PanelManager.Instance;
		// A panel counts only when the manager is not fading, so waiting for a name also waits for
		// its transition to finish; otherwise this returns null.
		return panels != null && panels.CurrentPanel != null && !panels.IsFading ? panels.CurrentPanel.name : null;
	}

	private static void Press(string panel)
	{
		RunUntil(() => Panel() == panel, panel);
		WiiUGamePad.Tap(GamePadButton.A);
	}

	[Fact]
	public void BootsIntoTheMainMenuAndStartsARunOnTheStage()
	{
		EngineLoop.LoadScene(Scenes.First);

		Press("UI/Menu/PressAToStart");
		Press("UI/Menu/MainMenu");
		Press("UI/Menu/SelectCharacter");
		RunUntil(() => Application.loadedLevelName == "Stage" && Panel() == Scenes.HudPanel, "the stage");

		Assert.Equal(0, StageScript.Instance.CurrentLevel);
		Assert.True(StageScript.Instance.IsPlaying);
		Assert.NotEmpty(StageScript.Instance.Rooms);
		Assert.Same(StageScript.Instance.Player, GameObject.Find("Player"));
	}
}
