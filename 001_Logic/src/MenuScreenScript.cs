/*
 * Picks the first menu panel from the static StartPanel, then resets it to Default so that later
 * loads start at press-to-start. Awake also turns off gamepad lights and disables any stage.
 * LateUpdate restores the last selected UI object whenever the selection is lost while that object
 * is still active.
 */
using Logic.Mode;
using Lorrevia.GameUtils.Mode;
using UnityEngine;
using Lorrevia.Input;
using Lorrevia.Utils;

class MenuScreenScript : MonoBehaviour
{
	public static MainMenuStartPanels StartPanel = MainMenuStartPanels.Default;
	
	private GameObject lastSelectedObject;
	
	private void Awake() {
		PanelManager panelManager = GetComponent<PanelManager>();
		
		Gamepad.TurnOffLight(InputManager.PlayerIndices);
		if (StageScript.Instance != null) StageScript.Instance.Disable();

		// Both DailyChallenge and MainMenu, which falls to default, clear the game manager first;
		// the score, level-complete and Default paths keep the game state.
		switch (StartPanel) {
		
		case MainMenuStartPanels.GameOver:
		case MainMenuStartPanels.GameWon:
			panelManager.StartPanel = "UI/Menu/ScoreBreakdown";
			break;

		case MainMenuStartPanels.Default:
			panelManager.StartPanel = "UI/Menu/PressAToStart";
			break;
		
		case MainMenuStartPanels.DailyChallenge:
			GameManager.Clear();
			panelManager.StartPanel = "UI/Menu/DailyChallengeMenu";
			break;
				
		default:
			GameManager.Clear();
			panelManager.StartPanel = "UI/Menu/MainMenu";
			break;

		case MainMenuStartPanels.LevelComplete:
			panelManager.StartPanel = "UI/Menu/LevelComplete";
			break;
		}

		StartPanel = MainMenuStartPanels.Default;
	}

	private void LateUpdate() {
		if (UICamera.selectedObject != null) {
			lastSelectedObject = UICamera.selectedObject;
		} else if (lastSelectedObject != null && lastSelectedObject.activeInHierarchy) {
			UICamera.selectedObject = lastSelectedObject;
		}
	}

	public enum MainMenuStartPanels
	{
		Default,
		MainMenu,
		GameOver,
		GameWon,
		LevelComplete,
		DailyChallenge
	}
	
}
