using System.Collections;
using Config;
using Lorrevia.Input;
using Lorrevia.Input.Controller;
using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// Console controls: first a button for each bind of GameControllerManager, which opens the input
/// map dialog to rebind it; then look sensitivity, inverted axes, vibration and auto-aim from the
/// player's config; Back writes them, applies them and saves the config.
/// </summary>
public class ControlSettingsScript : MonoBehaviour
{
	public string SensitivityTag;
	public string InvertHorizontalTag;
	public string InvertVerticalTag;
	public string VibrationTag;
	public string AutoAimTag;
	public UIGrid BindsGrid;
	public GameObject BindButtonPrefab;
	public string InputMapDialogName;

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

		// Named to sort before the other rows, so the binds come first in the key navigation.
		for (int i = 0; i < GameControllerManager.Binds.Count; i++)
		{
			GameControllerBinds bind = GameControllerManager.Binds[i];
			GameObject button = NGUITools.AddChild(BindsGrid.gameObject, BindButtonPrefab);
			button.name = "00_" + GameMath.IntToString(i, "D2");
			button.AddComponent<MilkUIButtonKeys>();
			UILabel label = button.GetComponentInChildren<UILabel>();
			ShowBind(label, bind);
			UIEventListener.Get(button).onClick += go => StartCoroutine(OpenInputMap(label, bind));
		}
	}

	private static void ShowBind(UILabel label, GameControllerBinds bind)
	{
		label.text = Localization.Get(bind.Category) + ": " + bind.Input;
	}

	private IEnumerator OpenInputMap(UILabel label, GameControllerBinds bind)
	{
		// The dialog takes the next released button, so the A that chose the bind is let go first.
		while (Gamepad.ButtonStatus(InputManager.PlayerIndices, Buttons.A))
		{
			yield return null;
		}

		GameObject panel = PanelManager.Instance.Push(InputMapDialogName);
		if (panel == null)
			yield break;

		// A skipped dialog reports no valid input and leaves the bind.
		InputMapDialogScript dialog = panel.GetComponent<InputMapDialogScript>();
		dialog.OnGamepadInteraction = (ims, valid, buttons, triggers, sticks, directions) =>
		{
			if (valid)
			{
				GameControllerManager.Rebind(bind, buttons, triggers, sticks, directions);
				ShowBind(label, bind);
			}
		};
		dialog.Init(Lorrevia.Input.Controller.Controller.GAMEPAD, bind);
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
