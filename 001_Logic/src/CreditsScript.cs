/*
 * Builds the credits text and ends the credits scene. Awake swaps each title key in the label for
 * its localized text and cuts out the block between the two markers. Start reads the scroll
 * duration from the label's TweenPosition. After that time both a coroutine and Update call
 * BackButtonClick, and the pressedBack flag lets only the first call fade out and load the main
 * menu scene.
 */
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.GameUtils.Mode;
using System.Collections;
using System.Text;
using UnityEngine;

public class CreditsScript : MonoBehaviour {
  private const string BeginPcTranslation = "[BEGIN_PC_TRANSLATIONS]";
  private const string EndPcTranslation = "[END_PC_TRANSLATIONS]";

  public UILabel label;

  private float startTime;
  private bool pressedBack;

  /// <summary>
  /// Start replaces this with the scroll tween's duration before either the Update check or
  /// FinishCredits reads it.
  /// </summary>
  private float CreditsDuration = 10f;

  private string[] titles = new string[] {
    "CreditsTeam",
    "CreditsProgramming",
    "CreditsGameDesign",
    "CreditsCharacterDesign",
    "CreditsCharacterAnimation",
    "CreditsLevelArt",
    "CreditsWeaponArt",
    "CreditsWeaponAnimation",
    "CreditsAdditionalArt",
    "CreditsLevelDesign",
    "CreditsSound",
    "CreditsMusic",
    "CreditsWriter",
    "CreditsEnglishTranslation",
    "CreditsSpanishTranslation",
    "CreditsGermanTranslation",
    "CreditsFrenchTranslation",
    "CreditsHungarianTranslation",
    "CreditsItalianTranslation",
    "CreditsRussianTranslation",
    "CreditsSwedishTranslation",
    "CreditsPortugueseTranslation",
    "CreditsBetatesters",
    "CreditsSpecialThanks",
    "CreditsFamily",
  };

  private void Awake() {
    if (label != null) {
      var builder = new StringBuilder(label.text);

      foreach (var title in titles) {
        builder.Replace(title, Localization.Get(title));
      }

      var resultString = builder.ToString();

      // Removes the begin marker, then the end marker, then the text that lay between them.
      // Example: "A[BEGIN_PC_TRANSLATIONS]X[END_PC_TRANSLATIONS]B" gives index 1, then
      // "AX[END_PC_TRANSLATIONS]B" with endIndex 2, then "AXB", and removing one character at 1
      // leaves "AB".
      var index = resultString.IndexOf(BeginPcTranslation);
      resultString = resultString.Remove(index, BeginPcTranslation.Length);

      var endIndex = resultString.IndexOf(EndPcTranslation);
      resultString = resultString.Remove(endIndex, EndPcTranslation.Length);

      resultString = resultString.Remove(index, endIndex - index);

      label.text = resultString;
    }
  }

  private void Start() {
    startTime = Time.time;
    var scrollTween = label.GetComponent<TweenPosition>();
    CreditsDuration = scrollTween.duration;
    StartCoroutine(FinishCredits());

    PlatformInterface.Instance.SetPresence(GameManager.MainPlayerIndex.Value, "Credits", "PresenceCredits");
  }

  IEnumerator FinishCredits() {
    yield return new WaitForSeconds(CreditsDuration);

    if (!pressedBack) {
      BackButtonClick();
    }
  }

  void Update() {
    if (!pressedBack 
      && Time.time - startTime >= CreditsDuration) {
      BackButtonClick();
    }
  }

  public void BackButtonClick() {
    // The timer, the coroutine and the button can all reach this, so the flag makes Back start at
    // most once.
    if (pressedBack) {
      return;
    }

    pressedBack = true;
    StartCoroutine(Back());
  }

  IEnumerator Back() {
    MenuFade.Instance.FadeOut();

    // fade out the UI
    GetComponent<UIPanel>().alpha = 0f;

    yield return new WaitForSeconds(1f);

    // Tells the main menu which panel to open after the scene loads, and a won game overrides the
    // default.
    MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;

    if (StageScript.HasInstance && StageScript.Instance.WonGame) {
      MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.GameWon;
    }
    
    Application.LoadLevel("MainMenu");
  }
}
