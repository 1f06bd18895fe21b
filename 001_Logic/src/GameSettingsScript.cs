/*
 * Settings panel for language, field of view, HUD scale and several toggles. Awake finds each
 * control by child name suffix and sets up the two sliders. Start loads the current config into
 * the controls, with slider positions kept as 0 to 1 fractions of the GameGlobals ranges. Field of
 * view is written to config on every slider change so an active stage can update at once.
 * BackButtonClick copies every control into config, broadcasts OnSettingsChanged, saves and closes
 * the panel.
 */
using Config;
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class GameSettingsScript : MonoBehaviour {
  public string LanguageSelectorTag;
  public string FieldOfViewTag;
  public string ViewBobTag;
  public string RotateMinimapTag;
  public string ShowTipsTag;
  public string AutoHideHUDTag;
  public string ScaleHUDTag;
  public string SprintFOVTag;
  public string HighlightEnemiesTag;

  MilkUISelector languageSelector;
  UISlider fieldOfViewSlider;
  UIToggle viewBobToggle;
  UIToggle rotateMinimapToggle;
  UIToggle showTipsToggle;
  UIToggle autoHideHudToggle;
  UIToggle sprintFOVToggle;
  UIToggle highlightEnemiesToggle;
  private UISlider hudScaleSlider;

  private void Awake() {
    // The language selector is optional, but every other control is used without a null check and
    // must exist as a child.
    var selector = SceneUtils.GetChildWithSuffix(gameObject, LanguageSelectorTag);
    if (selector != null) {
      languageSelector = selector.GetComponent<MilkUISelector>();
    }

    autoHideHudToggle = SceneUtils.GetChildWithSuffix(gameObject, AutoHideHUDTag).GetComponent<UIToggle>();
    viewBobToggle = SceneUtils.GetChildWithSuffix(gameObject, ViewBobTag).GetComponent<UIToggle>();
    rotateMinimapToggle = SceneUtils.GetChildWithSuffix(gameObject, RotateMinimapTag).GetComponent<UIToggle>();
    showTipsToggle = SceneUtils.GetChildWithSuffix(gameObject, ShowTipsTag).GetComponent<UIToggle>();
    sprintFOVToggle = SceneUtils.GetChildWithSuffix(gameObject, SprintFOVTag).GetComponent<UIToggle>();
    highlightEnemiesToggle = SceneUtils.GetChildWithSuffix(gameObject, HighlightEnemiesTag).GetComponent<UIToggle>();

    var fovObject = SceneUtils.GetChildWithSuffix(gameObject, FieldOfViewTag);
    fieldOfViewSlider = fovObject.GetComponentInChildren<UISlider>();
    EventDelegate.Add(fieldOfViewSlider.onChange, OnSliderChange);

    var fovValue = fovObject.GetComponentInChildren<UISliderValue>();

    // The displayed range is the horizontal angle at a 4:3 aspect, while the slider and config
    // work with the vertical range from GameGlobals.
    if (fovValue != null) {
      float aspectRatio = 4f / 3f;

      fovValue.MinValue = (int)(Mathf.Rad2Deg * VerticalToHorizontalFOV(Mathf.Deg2Rad * GameGlobals.MinFieldOfView, aspectRatio));
      fovValue.MaxValue = (int)(Mathf.Rad2Deg * VerticalToHorizontalFOV(Mathf.Deg2Rad * GameGlobals.MaxFieldOfView, aspectRatio));

      // One step per 5 displayed degrees, endpoints included; for example, a 75 to 105 range gives
      // 30 / 5 + 1 = 7 steps.
      fieldOfViewSlider.numberOfSteps = ((int)(fovValue.MaxValue - fovValue.MinValue) / 5) + 1;
    }

    var hudScaleObject = SceneUtils.GetChildWithSuffix(gameObject, ScaleHUDTag);
    hudScaleSlider = hudScaleObject.GetComponentInChildren<UISlider>();

    var hudScaleValue = hudScaleObject.GetComponentInChildren<UISliderValue>();
    if (hudScaleValue != null) {
      hudScaleValue.MinValue = GameGlobals.MinHudScale;
      hudScaleValue.MaxValue = GameGlobals.MaxHudScale;

      hudScaleSlider.numberOfSteps = 6;
    }
  }

  /// <summary>
  /// Widens a vertical angle in radians by the aspect ratio: 60 degrees at 4:3 gives 2 *
  /// atan(tan(30) * 1.333), about 75 degrees.
  /// </summary>
  float VerticalToHorizontalFOV(float vFOV, float aspectRatio) {
    return 2 * Mathf.Atan(Mathf.Tan(vFOV / 2f) * aspectRatio);
  }

  void Start() {
    GetLanguages();

    // InverseLerp maps the stored value to a 0 to 1 slider position, clamped to the range, and
    // Lerp in BackButtonClick maps it back.
    fieldOfViewSlider.value = Mathf.InverseLerp(GameGlobals.MinFieldOfView, GameGlobals.MaxFieldOfView, GameConfig.GameConfigSection.FOV);
    hudScaleSlider.value = Mathf.InverseLerp(GameGlobals.MinHudScale, GameGlobals.MaxHudScale, GameConfig.GameConfigSection.HudScale);
    viewBobToggle.value = GameConfig.GameConfigSection.ViewBob;
    rotateMinimapToggle.value = GameConfig.GameConfigSection.RotateMinimap;
    showTipsToggle.value = GameConfig.GameConfigSection.ShowTips;
    autoHideHudToggle.value = GameConfig.GameConfigSection.AutoHideHUD;
    sprintFOVToggle.value = GameConfig.GameConfigSection.SprintFOV;
    highlightEnemiesToggle.value = GameConfig.GameConfigSection.HighlightEnemies;
  }

  void GetLanguages() {
    if (languageSelector == null) {
      return;
    }

    // Options are rebuilt from Localization.knownLanguages so each index matches that array, and
    // the current language's index becomes the selection.
    languageSelector.Options.Clear();

    for (int i = 0; i < Localization.knownLanguages.Length; i++) {
      string v = Localization.knownLanguages[i];

      languageSelector.Options.Add(v);

      if (v == Localization.language) {
        languageSelector.CurrentOptionIndex = i;
      }
    }

    languageSelector.UpdateValues();
  }

  public void ClearButtonClick() {
    PanelManager.Instance.ShowDialog(
          Localization.Get("Warning"),
          Localization.Get("ClearGameDataWarning"),
          OnClearDialog
          );
  }

  void OnClearDialog(bool result) {
    if (result) {
      UnlockManager.Instance.ClearGameData();
      GameStats.ClearStats(Lorrevia.GameUtils.Mode.GameManager.MainPlayerIndex.Value);
    }
  }

  void OnSliderChange() {
    // Applied live so a running stage's player movement picks up the new angle before the panel
    // closes.
    GameConfig.GameConfigSection.FOV = Mathf.Lerp(GameGlobals.MinFieldOfView, GameGlobals.MaxFieldOfView, fieldOfViewSlider.value);

    if (StageScript.Instance != null) {
      StageScript.Instance.PlayerMove.OnSettingsChanged();
    }
  }

  public void BackButtonClick() {
    if (languageSelector != null) {
      Localization.language = languageSelector.CurrentOption;
    }

    GameConfig.GameConfigSection.FOV = Mathf.Lerp(GameGlobals.MinFieldOfView, GameGlobals.MaxFieldOfView, fieldOfViewSlider.value);
    GameConfig.GameConfigSection.HudScale = Mathf.Lerp(GameGlobals.MinHudScale, GameGlobals.MaxHudScale, hudScaleSlider.value);
    GameConfig.GameConfigSection.ViewBob = viewBobToggle.value;
    GameConfig.GameConfigSection.RotateMinimap = rotateMinimapToggle.value;
    GameConfig.GameConfigSection.ShowTips = showTipsToggle.value;
    GameConfig.GameConfigSection.AutoHideHUD = autoHideHudToggle.value;
    GameConfig.GameConfigSection.SprintFOV = sprintFOVToggle.value;
    GameConfig.GameConfigSection.HighlightEnemies = highlightEnemiesToggle.value;

    // Listeners are notified after the config fields are set, so they read the new values.
    SceneUtils.BroadcastAll("OnSettingsChanged");

    GameConfig.SaveConfig();
    GlobalConfig.SaveConfig();

    PanelManager.Instance.Pop();
  }
}
