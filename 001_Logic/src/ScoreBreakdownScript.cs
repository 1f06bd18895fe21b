/*
 * Builds the end-of-level score panel from the current arcade game. Awake stops the stage and
 * decides whether the whole run is over: the player is dead, the game was won, or there is no
 * stage or player. That decision picks the title, which button group is shown, and whether the
 * rows show per-level or whole-run figures. The isGameFinished flag set in Awake is shared state
 * that all three click handlers test. On a finished run, continue and retry first push the
 * item-unlocked panel if items were unlocked; otherwise they stop the music and push a loader or
 * fade panel.
 */
using UnityEngine;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Utils;
using Lorrevia.Game;

[RequireComponent(typeof(UIPanel))]
public class ScoreBreakdownScript : MonoBehaviour
{
    /// <summary>
    /// Game data fetched in Awake; it stays null when no arcade game is current, which is why the
    /// retry and continue paths test it before reading UnlockedItems.
    /// </summary>
    private Logic.Mode.ArcadeGameData agd;
	/// <summary>
	/// Starts true, so if Awake returns early for lack of a game, save-quit does nothing and
	/// continue and retry take their end-of-run branches.
	/// </summary>
	private bool isGameFinished = true;
    void Awake()
    {
		// The stage is disabled before any early return, so it is halted behind this panel even
		// when no game data is found.
		if (StageScript.Instance != null)
        {
			StageScript.Instance.Disable();
        }

        // Without current game data nothing else is set up: title, buttons and score rows keep
        // their prefab state.
        if (!GameManager.TryGetCurrentGame(out agd))
        {
            return;
        }

        // A missing stage or player counts as a finished run, so the rows show whole-run totals.
        if ((agd.Stage == null) || (agd.Stage.Player == null))
        {
            this.isGameFinished = true;
        }
        else
        {
            // A run that is still alive and not won only finished a level: alive with WonGame
            // false gives isGameFinished false and the LevelComplete title, while dead or won
            // gives true.
            this.isGameFinished = !agd.Stage.PlayerLogic.IsAlive || agd.Stage.WonGame;
        }

        UILabel titleLabel = SceneUtils.GetChildWithSuffix(gameObject, "Title")
            .GetComponentInChildren<UILabel>();
        if (titleLabel != null)
        {
            if (isGameFinished)
            {
                // agd.Stage can be null when the run was marked finished for that reason.
                if ((agd.Stage != null) && agd.Stage.WonGame)
                {
                    titleLabel.text = Localization.Get("YouWin");
                }
                else
                {
                    titleLabel.text = Localization.Get("YouLose");
                }
            }
            else
            {
                titleLabel.text = Localization.Get("LevelComplete");
            }
        }

        GameObject continueGameButton = SceneUtils.GetChildWithSuffix(gameObject, "ContinueGame");
        GameObject endGameButton = SceneUtils.GetChildWithSuffix(gameObject, "EndGame");

        // In a demo the continue group is hidden even mid-run, and the end-game group is shown
        // instead.
        if (isGameFinished || GameInit.Instance.IsDemo)
        {
            continueGameButton.SetActive(false);
            endGameButton.SetActive(true);

            // Retry is removed for demos and for the daily challenge; the Stage null check is
            // needed because a finished run may have no stage.
            if (GameInit.Instance.IsDemo || ((agd.Stage != null) && agd.Stage.Difficulty == GameDifficulty.DailyChallenge))
            {
                GameObject retryButton = SceneUtils.GetChildWithSuffix(endGameButton, "Retry");
                retryButton.SetActive(false);
            }

        }
        else
        {
            continueGameButton.SetActive(true);
            endGameButton.SetActive(false);

            // This branch runs only when isGameFinished is false, which Awake sets only when Stage
            // and Player are non-null, so Stage needs no check here.
            if (agd.Stage.Difficulty == GameDifficulty.DailyChallenge)
            {
                GameObject saveQuitButton = SceneUtils.GetChildWithSuffix(continueGameButton, "SaveQuit");
                saveQuitButton.SetActive(false);
            }
        }

        // Scores are filled last because UpdateScores reads isGameFinished to choose between
        // current-level and total figures.
        UpdateScores(agd.Scoring);
    }

    /// <summary>
    /// Mid-run the rows show the figures for the level just completed plus a RoomScore row; at the
    /// end of a run they show totals, and LevelComplete becomes a count of levels finished. Rows
    /// missing from the panel are skipped by the helpers' null checks.
    /// </summary>
    private void UpdateScores(Scoring scoring)
    {
        if (!isGameFinished)
        {
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "LevelComplete"), scoring.CurrentLevelCompleteScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "RoomsClear"), scoring.CurrentRoomsCleared, scoring.CurrentRoomScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "EnemiesKilled"), scoring.CurrentEnemiesKilled, scoring.CurrentEnemyScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "Experience"), scoring.CurrentExperience, scoring.CurrentExperienceScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "ItemsPickedUp"), scoring.CurrentPickups, scoring.CurrentPickupScore);
            UpdateTime(SceneUtils.GetChildWithSuffix(gameObject, "Time"), scoring.CurrentTime, scoring.CurrentTimeScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "RoomScore"), scoring.CurrentScore);
            // The Total row shows the run's TotalScore in both branches.
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "Total"), scoring.TotalScore);
        }
        else
        {
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "LevelComplete"), scoring.LevelsComplete, scoring.LevelsCompleteScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "RoomsClear"), scoring.TotalRoomsCleared, scoring.TotalRoomScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "EnemiesKilled"), scoring.TotalEnemiesKilled, scoring.TotalEnemyScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "Experience"), scoring.TotalExperience, scoring.TotalExperienceScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "ItemsPickedUp"), scoring.TotalPickups, scoring.TotalPickupScore);
            UpdateTime(SceneUtils.GetChildWithSuffix(gameObject, "Time"), scoring.TotalTime, scoring.TotalTimeScore);
            UpdateScore(SceneUtils.GetChildWithSuffix(gameObject, "Total"), scoring.TotalScore);
        }
    }

    /// <summary>
    /// The value is in seconds and is shown as zero-padded minutes and seconds, so 125 becomes
    /// 02:05. Minutes are not folded into hours, so 3725 shows as 62:05.
    /// </summary>
    private void UpdateTime(GameObject go, int value, int score)
    {
        if (go == null)
        {
            return;
        }

        int minutes = value / 60;
        int seconds = value % 60;

        SceneUtils.GetChild(go, "Value").GetComponent<UILabel>().text =
            GameMath.IntToString(minutes, "00") + ":" + GameMath.IntToString(seconds, "00");
        SceneUtils.GetChild(go, "Score").GetComponent<UILabel>().text = GameMath.IntToString(score, "#,0");
    }

    /// <summary>
    /// Puts the count into the row's Value child and the points into its Score child, both with the
    /// "#,0" pattern; a row without those children is not handled.
    /// </summary>
    private void UpdateScore(GameObject go, int value, int score)
    {
        if (go == null)
        {
            return;
        }

        SceneUtils.GetChild(go, "Value").GetComponent<UILabel>().text = GameMath.IntToString(value, "#,0");
        SceneUtils.GetChild(go, "Score").GetComponent<UILabel>().text = GameMath.IntToString(score, "#,0");
    }

    /// <summary>
    /// Score-only rows blank their Value label instead of leaving prefab text; unlike the two-value
    /// overload, the Value child is optional here.
    /// </summary>
    private void UpdateScore(GameObject go, int score)
    {
        if (go == null)
        {
            return;
        }

		GameObject valueGO = SceneUtils.GetChild(go, "Value");
		if(valueGO != null) {
			valueGO.GetComponent<UILabel>().text = string.Empty;
		}

        SceneUtils.GetChild(go, "Score").GetComponent<UILabel>().text = GameMath.IntToString(score, "#,0");
    }

    /// <summary>
    /// Only a mid-run panel can save and quit. The stage's SaveQuit is called before
    /// GameManager.Clear; then the main menu is chosen as the start panel and the fade panel is
    /// pushed.
    /// </summary>
    public void OnSaveQuitClick()
    {
        if (!isGameFinished)
        {
            StageScript.Instance.SaveQuit();

            if (JukeboxScript.Instance != null)
            {
                JukeboxScript.Instance.Stop();
            }

            GameManager.Clear();

            MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;

            PanelManager.Instance.Push("UI/Menu/FadeToScene");
        }
    }

	/// <summary>
	/// Callback of the demo-ended message box. The result is ignored, the game is torn down to the
	/// main menu, and EndFade runs before the fade panel is pushed.
	/// </summary>
	private void OnDemoEndedMessage(bool result) {
		if (JukeboxScript.Instance != null) {
			JukeboxScript.Instance.Stop();
		}
		
		GameManager.Clear();
		
		MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;

		PanelManager.Instance.EndFade();
        PanelManager.Instance.Push("UI/Menu/FadeToScene");
	}

    /// <summary>
    /// Acts only on a finished run. Any unlocked items are shown first, and the unlock panel is
    /// told to retry when it ends. Otherwise the round is cleared and prepared again, and the stage
    /// loader is pushed with LoadNextLevel false, which makes it load the Stage scene again rather
    /// than advance.
    /// </summary>
    public void OnRetryClick()
    {
        if (isGameFinished)
        {
            if ((agd != null) && (agd.UnlockedItems != null) && (agd.UnlockedItems.Count > 0))
            {
                GameObject go = PanelManager.Instance.Push("UI/Menu/NewItemUnlocked");
                if (go != null)
                {
                    go.GetComponent<ItemUnlockedScript>().EndAction = ItemUnlockedScript.EndActions.Retry;
                }
            }
            else
            {
                if (JukeboxScript.Instance != null)
                {
                    JukeboxScript.Instance.Stop();
                }

				GameManager.PersistentData.ClearRound();
                GameManager.PersistentData.PrepareNextRound();

                GameObject go = PanelManager.Instance.Push("UI/Menu/StageLoader");
                if (go != null) {
					StageLoaderScript stageLoader = go.GetComponent<StageLoaderScript>();
					stageLoader.LoadNextLevel = false;
                }
            }
        }
    }

    public void OnContinueClick()
    {
		// The demo message box does not return early: the checks below still run, and the box's
		// callback later clears the game.
		if (GameInit.Instance.IsDemo) {
			PanelManager.Instance.ShowMessageBox(
			    Localization.Get("DemoEndedTitle"), 
			    Localization.Get("DemoEndedText"), 
			    OnDemoEndedMessage);
		}

        // Mid-run, continuing pushes the stage loader with LoadNextLevel true, which waits out its
        // delay and then loads the LoadNextLevel scene.
        if (!isGameFinished)
        {
            if (JukeboxScript.Instance != null)
            {
                JukeboxScript.Instance.Stop();
            }

            GameObject go = PanelManager.Instance.Push("UI/Menu/StageLoader");
            if (go != null)
            {
				StageLoaderScript stageLoader = go.GetComponent<StageLoaderScript>();
				stageLoader.LoadNextLevel = true;
            }
        }
        else
        {
            // With unlocked items pending, the unlock panel is pushed without setting an end
            // action, unlike in OnRetryClick.
            if ((agd != null) && (agd.UnlockedItems != null) && (agd.UnlockedItems.Count > 0))
            {
                GameObject go = PanelManager.Instance.Push("UI/Menu/NewItemUnlocked");
            }
            else
            {
                if (JukeboxScript.Instance != null)
                {
                    JukeboxScript.Instance.Stop();
                }

                // Daily challenge runs return to the daily challenge panel and all others to the
                // main menu; StageScript.Instance is read here, before GameManager.Clear.
                if (StageScript.Instance.Difficulty == GameDifficulty.DailyChallenge)
                {
                    MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.DailyChallenge;
                }
                else
                {
                    MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;
                }

                GameManager.Clear();
                PanelManager.Instance.Push("UI/Menu/FadeToScene");
            }
        }
    }
}
