/*
 * Handles the in-game pause panel: resume, settings, save-and-quit and abandon. It stores the
 * selected button before opening another panel and restores it when this panel becomes current
 * again. Daily challenge runs hide save-and-quit and rebind keys so that navigation skips it.
 */
using Lorrevia.Utils;
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
	public GameObject saveQuitButton;
	
	private GameObject selectedObject;
	
	private void Start() {
		PanelManager.Instance.OnPanelChange += OnPanelChange;
		
		if (StageScript.Instance.Difficulty == GameDifficulty.DailyChallenge) {
			saveQuitButton.SetActive(false);
			SceneUtils.GetComponentInParent<MilkUIAutoButtonKeys>(saveQuitButton).RebindKeys();
		}
	}
	
	private void OnPanelChange() {
		if (NGUITools.GetActive(this) && PanelManager.Instance.CurrentPanel.gameObject == gameObject) {
			UICamera.selectedObject = selectedObject;
		}
	}
	
	public void ResumeButtonClick() {
		StageScript.Instance.Resume();
		PanelManager.Instance.Pop();
	}

	public void SettingsButtonClick() {
		selectedObject = UICamera.selectedObject;
		PanelManager.Instance.Push("UI/Menu/Settings");
	}

	public void SaveQuitButtonClick() {
		selectedObject = UICamera.selectedObject;
		
		// Saving is refused during a fight, and a message box is shown instead.
		if (StageScript.Instance.IsFighting) {
			PanelManager.Instance.ShowMessageBox(Localization.Get("Save & Quit"), Localization.Get("CantSaveQuitText"));
		} else {
			StageScript.Instance.SaveQuitInsideLevel();
		}
	}

	public void ExitButtonClick() {
		selectedObject = UICamera.selectedObject;
		PanelManager.Instance.ShowDialog("AbandonGame", "AbandonGameConfirm", OnExitDialog);
	}
	
	/// <summary>
	/// Only a confirmed dialog ends the game.
	/// </summary>
	private void OnExitDialog(bool ok) {
		if (ok) {
			StageScript.Instance.EndGame();
		}
	}
	
}
