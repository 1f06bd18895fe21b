using Config;
using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// Console controls: look sensitivity, inverted axes, vibration and auto-aim from the player's
/// config; Back writes them, applies them and saves the config.
/// </summary>
public class ControlSettingsScript : MonoBehaviour
{
	public string SensitivityTag;
	public string InvertHorizontalTag;
	public string InvertVerticalTag;
	public string VibrationTag;
	public string AutoAimTag;

	UISlider sensitivitySlider;
	UIToggle invertHorizontalToggle;
	UIToggle invertVerticalToggle;
	UIToggle vibrationToggle;
	UIToggle autoAimToggle;

	private void Awake()
	{
		sensitivitySlider = SceneUtils.GetChildWithSuffix(gameObject, SensitivityTag).GetComponentInChildren<UISlider>();
		invertHorizontalToggle = SceneUtils.GetChildWithSuffix(gameObject, InvertHorizontalTag).GetComponent<UIToggle>();
		invertVerticalToggle = SceneUtils.GetChildWithSuffix(gameObject, InvertVerticalTag).GetComponent<UIToggle>();
		vibrationToggle = SceneUtils.GetChildWithSuffix(gameObject, VibrationTag).GetComponent<UIToggle>();
		autoAimToggle = SceneUtils.GetChildWithSuffix(gameObject, AutoAimTag).GetComponent<UIToggle>();
	}

	void Start()
	{
		sensitivitySlider.value = GameConfig.GameConfigSection.GamepadSensitivity;
		invertHorizontalToggle.value = GameConfig.GameConfigSection.InvertHorizontal;
		invertVerticalToggle.value = GameConfig.GameConfigSection.InvertVertical;
		vibrationToggle.value = GameConfig.GameConfigSection.VibrationEnabled;
		autoAimToggle.value = GameConfig.GameConfigSection.AutoAim;
	}

	public void BackButtonClick()
	{
		GameConfig.GameConfigSection.GamepadSensitivity = sensitivitySlider.value;
		GameConfig.GameConfigSection.InvertHorizontal = invertHorizontalToggle.value;
		GameConfig.GameConfigSection.InvertVertical = invertVerticalToggle.value;
		GameConfig.GameConfigSection.VibrationEnabled = vibrationToggle.value;
		GameConfig.GameConfigSection.AutoAim = autoAimToggle.value;

		// Applied before saving: the save reads vibration back from the gamepad.
		SceneUtils.BroadcastAll("OnSettingsChanged");
		GameConfig.Instance.Apply();
		GameConfig.SaveConfig();

		PanelManager.Instance.Pop();
	}
}
