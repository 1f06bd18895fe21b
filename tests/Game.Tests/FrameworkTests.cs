/*
 * Tests for the console platform layer: settings kept across runs, saved stats and unlocks, the
 * daily challenge's seed, paging through the ranking boards, and held menu input repeating. The
 * constructor resets every singleton and points saves at a fresh temporary folder, and Dispose
 * undoes both, so no test sees another's state. Time moves only when EngineLoop.Frame is called.
 * Answers that arrive later, such as ranking uploads, best-place queries and board reads, are
 * waited for with RunUntil, which pumps frames until a callback has set the flag being checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Logic.CharacterClasses;
using Logic.Lore;
using Logic.Mode;
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.Game.WiiU;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using Lorrevia.Input.Controller;
using UnityEngine;
using Xunit;

// The framework's jobs: settings, a player's saved progress, the daily challenge, the high-score
// boards and the menu input, on the console's platform layer.
public class FrameworkTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder, with a new GUID
	/// in its name.
	/// </summary>
	private readonly string saveFolder = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The singletons are cleared first so each test starts uninitialized. The save path is set
	/// before anything initializes, so config, stats and unlocks all read and write this test's
	/// folder. The stat and award managers are reached through PlatformInterface.Instance, so the
	/// platform is initialized before them.
	/// </summary>
	public FrameworkTests()
	{
		Config.GameConfig.ClearInstance();
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		EngineLoop.Reset();
		EngineLoop.PersistentDataPath = saveFolder;
		WiiUPlatformInterface.Init();
		WiiUGamepadManager.Init();
		PlatformInterface.Instance.InitStatManager();
		PlatformInterface.Instance.InitAwardManager();
		GameManager.SetMainPlayer(PlayerIndex.One);
	}

	/// <summary>
	/// The folder is deleted only after the instances are cleared, because clearing the config is
	/// what writes config.xml.
	/// </summary>
	public void Dispose()
	{
		Config.GameConfig.ClearInstance();
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		GameManager.Clear();
		GameManager.ClearMainPlayer();
		InputManager.ClearIndices();
		EngineLoop.Reset();
		if (Directory.Exists(saveFolder))
		{
			Directory.Delete(saveFolder, true);
		}
	}

	/// <summary>
	/// This pumps at most 600 frames, about ten seconds at the sixty frames a second the input test
	/// counts on. It stops as soon as done() is true. The final check calls done() again, so a
	/// condition that turns true on the last frame still passes.
	/// </summary>
	private static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
		{
			EngineLoop.Frame();
		}
		Assert.True(done(), "the answer never came");
	}

	[Fact]
	public void ConfigIsSavedLoadedInANewRunAndApplied()
	{
		Config.GameConfig.InitInstance(PlayerIndex.One);
		Assert.True(Config.GameConfig.Initialized);
		// The live gamepad setting is what gets saved.
		Gamepad.VibrationEnabled = false;
		Config.GameConfig.GameConfigSection.FOV = 80f;
		Config.GameConfig.GameConfigSection.LastDifficulty = GameDifficulty.Hard;
		Config.GameConfig.SoundConfig.SoundVolume = 0.25f;
		// Clearing the instance is what writes the file; the next line proves it exists before the
		// reload.
		Config.GameConfig.ClearInstance();
		Assert.True(File.Exists(Path.Combine(saveFolder, "Player1", "config.xml")));

		// Both live values are set to the opposite of what was saved. The later asserts can then
		// only pass if loading applied the saved values.
		Gamepad.VibrationEnabled = true;
		AudioListener.volume = 1f;
		Config.GameConfig.InitInstance(PlayerIndex.One);

		Assert.Equal(80f, Config.GameConfig.GameConfigSection.FOV);
		Assert.Equal(GameDifficulty.Hard, Config.GameConfig.GameConfigSection.LastDifficulty);
		Assert.Equal(0.25f, Config.GameConfig.SoundVolume);
		Assert.False(Gamepad.VibrationEnabled);
		Assert.Equal(0.25f, AudioListener.volume);
	}

	[Fact]
	public void BrokenConfigFileKeepsTheDefaults()
	{
		Directory.CreateDirectory(Path.Combine(saveFolder, "Player1"));
		// A document cut off mid-attribute cannot be parsed. InitInstance still ends initialized
		// and keeps the defaults, FOV 65.5 and Normal difficulty.
		File.WriteAllText(Path.Combine(saveFolder, "Player1", "config.xml"), "<Config><Game FOV=");
		Config.GameConfig.InitInstance(PlayerIndex.One);
		Assert.True(Config.GameConfig.Initialized);
		Assert.Equal(65.5f, Config.GameConfig.GameConfigSection.FOV);
		Assert.Equal(GameDifficulty.Normal, Config.GameConfig.GameConfigSection.LastDifficulty);
	}

	[Fact]
	public void StatsAndUnlocksSurviveAReloadUntilGameDataIsCleared()
	{
		string lore = LoreManager.GetLore(0).Id;
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		GameStats.TreasureOpened();
		GameStats.TreasureOpened();
		GameStats.GameFinished(true, CharacterClassManager.GetClass(0), GameDifficulty.Normal);
		UnlockManager.Instance.UnlockLore(lore);

		// Clearing and re-initializing both managers is a reload from disk. The counts must come
		// back from the saved files.
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		Assert.Equal(2, GameStats.GetTreasuresOpened());
		Assert.Equal(1, GameStats.GetGamesWon(CharacterClassManager.GetClass(0), GameDifficulty.Normal));
		Assert.True(UnlockManager.Instance.IsUnlocked(lore));
		// A lore entry that was never unlocked stays locked, so the check above is not just
		// "everything unlocked".
		Assert.False(UnlockManager.Instance.IsUnlocked(LoreManager.GetLore(1).Id));

		// UnlockManager is re-initialized after the wipe, so the wiped state is what was saved.
		// The first class is still unlocked after the wipe.
		UnlockManager.Instance.ClearGameData();
		GameStats.ClearStats(PlayerIndex.One);
		UnlockManager.ClearInstance();
		UnlockManager.InitInstance(PlayerIndex.One);
		Assert.False(UnlockManager.Instance.IsUnlocked(lore));
		Assert.Equal(0, GameStats.GetTreasuresOpened());
		Assert.Equal(0, GameStats.GetGamesWon(CharacterClassManager.GetClass(0), GameDifficulty.Normal));
		Assert.True(UnlockManager.Instance.IsUnlocked(CharacterClassManager.GetClass(0).Id));
	}

	[Fact]
	public void ClassUnlocksWhenItsStatIsReached()
	{
		// The Harlequin unlocks after ten opened treasures.
		CharacterClass harlequin = CharacterClassManager.GetClass("ClassHarlequin");
		GameStats.InitInstance(PlayerIndex.One);
		UnlockManager.InitInstance(PlayerIndex.One);
		// Nine treasures is one short of the threshold, so there is nothing for CheckClassUnlocks
		// to report yet.
		for (int i = 0; i < 9; i++)
		{
			GameStats.TreasureOpened();
		}
		Assert.False(UnlockManager.Instance.IsUnlocked(harlequin.Id));
		Assert.Empty(UnlockManager.Instance.CheckClassUnlocks());

		// The tenth treasure unlocks the class at once. CheckClassUnlocks reports it a single
		// time: the second call comes back empty.
		GameStats.TreasureOpened();
		Assert.True(UnlockManager.Instance.IsUnlocked(harlequin.Id));
		Assert.Equal(new[] { harlequin }, UnlockManager.Instance.CheckClassUnlocks());
		Assert.Empty(UnlockManager.Instance.CheckClassUnlocks());
	}

	[Fact]
	public void DailyChallengeSeedAndClassDependOnlyOnTheDate()
	{
		// The day is built at midnight, so AddHours(20) stays on the same calendar day while
		// AddDays(1) moves to the next.
		DateTime day = new DateTime(2015, 7, 14);
		CharacterClass first = GameGlobals.InitializeDailyChallenge(day).PickOne(CharacterClassManager.Classes);
		Assert.Equal(first, GameGlobals.InitializeDailyChallenge(day.AddHours(20)).PickOne(CharacterClassManager.Classes));
		Assert.Equal(GameGlobals.InitializeDailyChallenge(day).CurrentSeed, GameGlobals.InitializeDailyChallenge(day).CurrentSeed);
		Assert.NotEqual(GameGlobals.InitializeDailyChallenge(day).CurrentSeed, GameGlobals.InitializeDailyChallenge(day.AddDays(1)).CurrentSeed);

		HashSet<CharacterClass> classes = new HashSet<CharacterClass>();
		// Over thirty days more than three distinct classes are picked, so the pick changes with
		// the date rather than staying fixed.
		for (int i = 0; i < 30; i++)
		{
			classes.Add(GameGlobals.InitializeDailyChallenge(day.AddDays(i)).PickOne(CharacterClassManager.Classes));
		}
		Assert.True(classes.Count > 3);
		Assert.Equal("Daily_20150714", LeaderboardHelper.DailyChallengeLeaderboardName(day));
	}

	[Fact]
	public void HighScoresPageThroughTheRankingBoard()
	{
		CharacterClass novice = CharacterClassManager.GetClass(1);
		string boardName = LeaderboardHelper.LeaderboardName(novice, GameDifficulty.Endless);

		// Twenty rivals from 1000 to 20000 points, written straight into the ranking service.
		WUNA_Ranking ranking = new GameObject("Rivals").AddComponent<WUNA_Ranking>();
		ranking.m_PiaLib = false;
		// Twenty uploads with unique ids 1 to 20 and scores 1000 to 20000, ordered descending.
		// Each upload is waited for before the next is sent, so they arrive one at a time.
		for (int i = 1; i <= 20; i++)
		{
			WUNA_Ranking.UPLOADRANK_ARG arg = new WUNA_Ranking.UPLOADRANK_ARG();
			arg.param.category = WiiULeaderboardManager.Category(boardName);
			arg.param.score = (uint)(i * 1000);
			arg.param.orderBy = (byte)WUNA_Ranking.ORDER_BY.BY_DESC;
			arg.uniqueId = (ulong)i;
			bool uploaded = false;
			arg.callback = (ok, net, rc) => uploaded = ok;
			ranking.UploadAsync(arg);
			RunUntil(() => uploaded);
		}

		// The player's finished run: 10500 points, written with its details.
		GameManager.SetSetup(new ArcadeGameSetup(PlayerIndex.One) { CharacterClass = novice, Difficulty = GameDifficulty.Endless });
		GameManager.StartGame();
		GameManager.PrepareNextRound();
		ArcadeGameData game;
		Assert.True(GameManager.TryGetCurrentGame(out game));
		game.Scoring.IncEnemyScore(10500);
		game.Scoring.IncKilledEnemies();
		// -2 marks "no answer yet", and RunUntil waits for the callback to overwrite it.
		int place = -2;
		// The arguments 7, 1234 and 56 come back in the entry's ExtraData at index 1, 8 and 9.
		LeaderboardHelper.WriteScore(game, 7, false, 1234, 56);
		PlatformInterface.Instance.LeaderboardManager.BestPlace(PlayerIndex.One, ScoreLocations.World, ScorePeriod.AllTime, boardName, null, (p, total, o) => place = p);
		RunUntil(() => place != -2);
		// Ten rivals, 11000 to 20000, score above 10500, so the place is 10.
		Assert.Equal(10, place);

		Leaderboard board = new Leaderboard();
		int updates = 0;
		board.OnDataUpdated += b => updates++;
		// The default board's answer comes after the newer request and is dropped.
		board.UpdateLeaderboard(8);
		board.LoadClassLeaderboard(novice, GameDifficulty.Endless);
		RunUntil(() => updates == 1);
		Assert.False(board.IsLeaderboardError);
		Assert.Equal(0, board.BaseIndex);
		Assert.Equal(8, board.ScoreList.Count);
		Assert.Equal(20000, board.ScoreList[0].Score);

		// PageDown moves a full page of 8. Index 8 holds the ninth-highest score: 20000 down to
		// 13000 fill the first page, then comes 12000.
		board.PageDown();
		RunUntil(() => updates == 2);
		Assert.Equal(8, board.BaseIndex);
		Assert.Equal(12000, board.ScoreList[0].Score);

		// 21 entries: the last page starts at 13, and moving down stays there.
		board.GoToLast();
		RunUntil(() => updates == 3);
		// At the last page Down still triggers an update, but the base stays at 13 and the eighth
		// row, entry 21, is the lowest, 1000.
		board.Down();
		RunUntil(() => updates == 4);
		Assert.Equal(13, board.BaseIndex);
		Assert.Equal(1000, board.ScoreList[7].Score);

		// FindMe moves the page so it contains the player's entry at rank 10. On this board the
		// page starts at 7.
		board.FindMe();
		RunUntil(() => updates == 5);
		ILeaderboardEntry me = board.ScoreList.Find(e => e.Gamertag == Player.GetPlayerName(PlayerIndex.One));
		Assert.Equal(7, board.BaseIndex);
		Assert.Equal(10, me.GlobalRank);
		Assert.Equal(10500, me.Score);
		Assert.Equal(new[] { 1, 7, 1, 1, 0, 0, 0, 0, 1234, 56 }, me.ExtraData);
	}

	[Fact]
	public void HeldMenuDirectionRepeatsAfterADelay()
	{
		GameControllerManager.Init();
		List<float> repeats = new List<float>();
		// The lambda mirrors the platform's per-frame order: the frame, then the pads, then the
		// input groups, then the menu query.
		Action frame = () =>
		{
			EngineLoop.Frame();
			Gamepad.UpdateStatus();
			InputManager.Instance.Update();
			if (InputManager.MenuDownRepeat())
			{
				repeats.Add(Time.realtimeSinceStartup);
			}
		};

		// The menu group has run before the press, as it has in play; a button held before its
		// first update waits for a release.
		frame();
		WiiUGamePad.Press(GamePadButton.Down);
		// Sixty frames is a second held. Repeats come at 0, 0.4, 0.5, 0.6, 0.7, 0.8 and 0.9 s,
		// which makes seven.
		for (int i = 0; i < 60; i++)
		{
			frame();
		}
		WiiUGamePad.Release(GamePadButton.Down);
		// Thirty more frames after the release show that no repeat fires once the button is up.
		for (int i = 0; i < 30; i++)
		{
			frame();
		}

		// Once on the press, after 0.4 s, then every 0.1 s until the release a second later.
		Assert.Equal(7, repeats.Count);
		Assert.InRange(repeats[1] - repeats[0], 0.39f, 0.42f);
		Assert.InRange(repeats[2] - repeats[1], 0.09f, 0.12f);

		// With input disabled, the new press adds nothing to the seven repeats.
		InputManager.Instance.Enabled = false;
		WiiUGamePad.Press(GamePadButton.Down);
		frame();
		frame();
		InputManager.Instance.Enabled = true;
		Assert.Equal(7, repeats.Count);
	}
}
