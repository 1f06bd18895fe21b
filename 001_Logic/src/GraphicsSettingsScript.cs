/*
 * Graphics settings panel. Awake finds each control by child name suffix. Start fills the
 * resolution and quality selectors and sets the toggles from the screen, quality settings and
 * config. ApplyButtonClick writes the controls into GameConfig and GlobalConfig, changes the
 * screen mode and applies both configs. BackButtonClick only saves the configs as they stand and
 * closes the panel.
 */
using Config;
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class GraphicsSettingsScript : MonoBehaviour {
  public string ResolutionSelectorTag;
  public string FullscreenCheckboxTag;
  public string QualitySelectorTag;
  public string MotionBlurTag;
  public string VSyncTag;
  public string AntialiasingTag;
  public string AmbientOcclusionTag;
  public string WaterReflectionTag;

  MilkUISelector resolutionSelector;
  UIToggle fullscreenToggle;
  MilkUISelector qualitySelector;
  UIToggle motionBlurToggle;
  UIToggle vSyncToggle;
  UIToggle aaToggle;
  UIToggle aoToggle;
  UIToggle wrToggle;

  /// <summary>
  /// Kept so the index picked in the selector maps back to the same Screen.resolutions entry in
  /// ApplyButtonClick.
  /// </summary>
  Resolution[] resolutions;

  private void Awake() {
    resolutionSelector = SceneUtils.GetChildWithSuffix(gameObject, ResolutionSelectorTag).GetComponent<MilkUISelector>();
    fullscreenToggle = SceneUtils.GetChildWithSuffix(gameObject, FullscreenCheckboxTag).GetComponent<UIToggle>();
    qualitySelector = SceneUtils.GetChildWithSuffix(gameObject, QualitySelectorTag).GetComponent<MilkUISelector>();
    motionBlurToggle = SceneUtils.GetChildWithSuffix(gameObject, MotionBlurTag).GetComponent<UIToggle>();
    vSyncToggle = SceneUtils.GetChildWithSuffix(gameObject, VSyncTag).GetComponent<UIToggle>();
    aaToggle = SceneUtils.GetChildWithSuffix(gameObject, AntialiasingTag).GetComponent<UIToggle>();
    aoToggle = SceneUtils.GetChildWithSuffix(gameObject, AmbientOcclusionTag).GetComponent<UIToggle>();
    wrToggle = SceneUtils.GetChildWithSuffix(gameObject, WaterReflectionTag).GetComponent<UIToggle>();
  }

  void Start() {
    GetResolutions();

    fullscreenToggle.value = Screen.fullScreen;
    motionBlurToggle.value = GameConfig.GameConfigSection.MotionBlur;
    vSyncToggle.value = QualitySettings.vSyncCount != 0;
    aaToggle.value = GlobalConfig.Instance.Antialiasing;
    aoToggle.value = GlobalConfig.Instance.AmbientOcclusion;
    wrToggle.value = GlobalConfig.Instance.WaterReflections;

    GetQuality();
  }

  void GetResolutions() {
    resolutionSelector.Options.Clear();

    resolutions = Screen.resolutions;
    for (int i = 0; i < resolutions.Length; i++) {
      var r = resolutions[i];
      resolutionSelector.Options.Add(r.width + "x" + r.height + " @ " + r.refreshRate + "Hz");
      // Matches on width, height and refresh rate; if no entry matches, the selector keeps its
      // previous index.
      if (CompareResolutions(r, Screen.currentResolution)) {
        resolutionSelector.CurrentOptionIndex = i;
      }
    }

    resolutionSelector.UpdateValues();
  }

  void GetQuality() {
    qualitySelector.Options.Clear();

    var names = QualitySettings.names;
    foreach (var name in names) {
      // Options follow the QualitySettings.names order, so the selector index equals the quality
      // level number.
      qualitySelector.Options.Add(Localization.Get("Quality" + name));
    }

    qualitySelector.CurrentOptionIndex = QualitySettings.GetQualityLevel();
    qualitySelector.UpdateValues();
  }

  bool CompareResolutions(Resolution r1, Resolution r2) {
    return r1.width == r2.width && r1.height == r2.height && r1.refreshRate == r2.refreshRate;
  }

  public void ApplyButtonClick() {
    GameConfig.GameConfigSection.MotionBlur = motionBlurToggle.value;
    GlobalConfig.Instance.Antialiasing = aaToggle.value;
    GlobalConfig.Instance.AmbientOcclusion = aoToggle.value;
    GlobalConfig.Instance.WaterReflections = wrToggle.value;

    GlobalConfig.GraphicsConfig.Quality = qualitySelector.CurrentOptionIndex;
    GlobalConfig.GraphicsConfig.VSync = vSyncToggle.value;

    // The range check covers a selector index outside the stored array; in that case only the
    // fullscreen flag is changed.
    if (resolutions != null && resolutionSelector.CurrentOptionIndex >= 0 && resolutionSelector.CurrentOptionIndex < resolutions.Length) {
      var res = resolutions[resolutionSelector.CurrentOptionIndex];
      Screen.SetResolution(res.width, res.height, fullscreenToggle.value, res.refreshRate);
    } else {
      Screen.fullScreen = fullscreenToggle.value;
    }

    // Listeners are told before the two configs apply their values.
    SceneUtils.BroadcastAll("OnSettingsChanged");

    GameConfig.Instance.Apply();
    GlobalConfig.Instance.Apply();
  }

  public void BackButtonClick() {
    // Toggle changes that were not sent through ApplyButtonClick are not copied into config here.
    GameConfig.SaveConfig();
    GlobalConfig.SaveConfig();
    PanelManager.Instance.Pop();
  }
}
