/*
 * Shows today's daily challenge and starts it at most once per day. The date is taken in UTC. A
 * generator from GameGlobals.InitializeDailyChallenge for that date picks the character class,
 * both for the label in Start and for the game setup in StartGameButtonClick. The player's
 * leaderboard place for the day arrives through OnPositionReceived, which Start also calls with -1
 * when the request throws.
 */
using Logic;
using Logic.CharacterClasses;
using Logic.Mode;
using Logic.Perks;
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.Game.Scores;
using Lorrevia.GameUtils.Mode;
using UnityEngine;

public class DailyChallengeMenuScript : MonoBehaviour {

  public DailyChallengeLabel dailyChallengeLabel;

  bool positionReceived;
  int playerRank = -1;

  private void Awake() {
  }

  private void Start() {
    try {
      var currentDate = PlatformInterface.Instance.CurrentTime.ToUniversalTime().Date;

      var random = GameGlobals.InitializeDailyChallenge(currentDate);

      var characterClass = random.PickOne(CharacterClassManager.Classes);

      dailyChallengeLabel.SetChallengeData(currentDate, characterClass);

      PlatformInterface.Instance.LeaderboardManager.BestPlace(
        GameManager.MainPlayerIndex.Value,
        ScoreLocations.World,
        ScorePeriod.Day,
        LeaderboardHelper.DailyChallengeLeaderboardName(currentDate),
        null,
        OnPositionReceived
      );
    } catch {
      OnPositionReceived(-1, 0, null);
    }
  }

  void OnPositionReceived(int position, int totalEntries, object parameters) {
    positionReceived = true;
    playerRank = position;

    dailyChallengeLabel.SetCurrentRank(position, totalEntries);
  }

  public void StartGameButtonClick() {
    var currentDate = PlatformInterface.Instance.CurrentTime.ToUniversalTime().Date;

    // Days since the first challenge, used as the challenge number; for example, 100 days after
    // the start date gives 100.
    var challenge = (currentDate - GameGlobals.DailyChallengeStartDate).Days;

    var nextPlayDate = Config.GameConfig.GameConfigSection.DailyChallengeValue;

    // Blocked when the player already holds a place on today's board, or when the saved number is
    // at or past today's; for example, saved 100 with challenge 100 is blocked.
    if ((positionReceived && playerRank >= 0) || nextPlayDate >= challenge) {
      PanelManager.Instance.ShowMessageBox(
        Localization.Get("Daily Challenge"),
        Localization.Get("DailyChallengeAlreadyPlayed")
      );
      return;
    }

    // The challenge is saved as played before the game starts, so a run that is abandoned still
    // counts.
    Config.GameConfig.GameConfigSection.DailyChallengeValue = challenge;
    Config.GameConfig.SaveConfig();

    var setup = new ArcadeGameSetup(GameManager.MainPlayerIndex.Value);
    setup.DailyChallengeDate = currentDate;

    var random = GameGlobals.InitializeDailyChallenge(currentDate);

    setup.CharacterClass = random.PickOne(CharacterClassManager.Classes);
    setup.Difficulty = GameDifficulty.DailyChallenge;

    GameManager.SetSetup(setup);

    GameManager.StartGame();
    GameManager.PrepareNextRound();

    PanelManager.Instance.Push("UI/Menu/StageLoader");
  }

  public void HallOfFameButtonClick() {
    PanelManager.Instance.Push("UI/Menu/DailyHighScores");
  }

  public void BackButtonClick() {
    // With only this panel on the stack there is nothing to pop back to, so the main menu replaces
    // it.
    if (PanelManager.Instance.PanelCount <= 1) {
      PanelManager.Instance.Switch("UI/Menu/MainMenu", true);
    }
    else {
      PanelManager.Instance.Pop();
    }
  }
}
