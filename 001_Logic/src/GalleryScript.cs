/*
 * Menu panel that routes to high scores, unlocks, lore, achievements, credits and bestiary.
 * Credits and bestiary both push the StageLoader panel and set a flag on its StageLoaderScript
 * that chooses what it loads.
 */
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.GameUtils.Mode;
using UnityEngine;

public class GalleryScript : MonoBehaviour {

  public GameObject highScoresButton;

  public GameObject grid;

  private void Awake() {
    // In the demo the high scores button is hidden and the grid is laid out again so no gap is
    // left.
    if (GameInit.Instance.IsDemo) {
      highScoresButton.SetActive(false);
      grid.GetComponent<UIGrid>().Reposition();
    }
  }

  private void Start() {
    PlatformInterface.Instance.SetPresence(GameManager.MainPlayerIndex.Value, "Menu", "PresenceMenu");
  }

  public void HighScoresButtonClick() {
    PanelManager.Instance.Push("UI/Menu/HighScores");
  }

  public void UnlocksButtonClick() {
    PanelManager.Instance.Push("UI/Menu/UnlockPanel");
  }

  public void CreditsButtonClick() {
    var pnl = PanelManager.Instance.Push("UI/Menu/StageLoader");
    var sls = pnl.GetComponent<StageLoaderScript>();
    sls.LoadCredits = true;    
  }

  public void AchievementsButtonClick() {
    PlatformInterface.Instance.ShowAchievements(GameManager.MainPlayerIndex.Value);
  }

  public void LoreButtonClick() {
    PanelManager.Instance.Push("UI/Menu/LoreList");
  }

  public void BestiaryButtonClick() {
    var pnl = PanelManager.Instance.Push("UI/Menu/StageLoader");
    var sls = pnl.GetComponent<StageLoaderScript>();
    sls.LoadBestiary = true;
  }

  public void BackButtonClick() {
    PanelManager.Instance.Pop();
  }
}
