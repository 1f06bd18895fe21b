/*
 * Drives the main menu. Awake hides the optional buttons and the resume button, then asks the
 * stage asynchronously whether a save exists; the reply shows or hides resume and rebuilds the
 * grid layout and key bindings. Each button handler stores the current selection before pushing
 * another panel, and OnPanelChange restores it when this menu becomes the current panel again.
 * Cancel returns to the press-to-start screen.
 */
using System;
using Lorrevia.GameUtils.Mode;
using UnityEngine;
using Logic.Mode;
using Lorrevia.Game;
using Lorrevia.Input;
using Lorrevia;
using Lorrevia.Utils;

public class MainMenuScript : MonoBehaviour
{
	public UIButton resumeButton;
	public UIButton changeUserButton;
	public UIButton exitButton;
	public UIButton dailyChallengeButton;
	public float AttractTimeDelay = 30f;

	public MilkUIAutoButtonKeys autoButtonKeys;

	/// <summary>
	/// Prevents a second save check while one is pending; the callback resets it.
	/// </summary>
	private bool checkingSave;
	private float startTime;
	private bool destroyed;
	private GameObject selectedObject;

	private void Awake() {
		
		exitButton.gameObject.SetActive(false);
		dailyChallengeButton.gameObject.SetActive(false);
		changeUserButton.gameObject.SetActive(false);

		if (GameInit.Instance.IsDemo) {
			exitButton.gameObject.SetActive(false);
		}
		
		resumeButton.gameObject.SetActive(false);

		CheckSaveAvailable();
	}

	private void CheckSaveAvailable() {
		if (!checkingSave) {
			checkingSave = true;
			StageScript.IsSaveAvailable(OnSaveIsAvailable);
		}	
	}

	/// <summary>
	/// The reply can come after the menu is gone, so the destroyed flag and Unity's null checks
	/// stop it from touching a destroyed button.
	/// </summary>
	private void OnSaveIsAvailable(bool value) {
		checkingSave = false;
		
		if (destroyed) return;
		if (gameObject == null) return;
		if (resumeButton == null) return;
		if (resumeButton.Equals(null)) return;

		resumeButton.gameObject.SetActive(value);
		// Toggling the button changes the grid's contents, so layout and key navigation are
		// rebuilt afterwards.
		SceneUtils.GetComponentInParent<UIGrid>(resumeButton.gameObject).Reposition();
		
		autoButtonKeys.RebindKeys();
	}
	
	private void Start() {
		AudioListener.volume = Config.GameConfig.SoundVolume;
		PanelManager.Instance.OnPanelChange += OnPanelChange;
		
		PlatformInterface.Instance.SetPresence(GameManager.MainPlayerIndex.Value, "Menu", "PresenceMenu");
	}
	
	/// <summary>
	/// The save check runs again on every enable so that the resume button follows the current save
	/// state.
	/// </summary>
	private void OnEnable() {
		startTime = Time.time;
		CheckSaveAvailable();
	}
	
	private void OnDestroy() {
		destroyed = true;
	}

	private void OnPanelChange() {
		if (NGUITools.GetActive(this) && PanelManager.Instance.CurrentPanel.gameObject == gameObject) {
			UICamera.selectedObject = selectedObject;
		}
	}

	public void ResumeGameButtonClick() {
		selectedObject = UICamera.selectedObject;
		
		// A setup with LoadGame set is installed before the game starts and the round is prepared;
		// then the stage is prepared to resume, and the loader panel is flagged to resume.
		GameManager.SetSetup(new ArcadeGameSetup(GameManager.MainPlayerIndex.Value) {
			LoadGame = true
		});
		GameManager.StartGame();
		GameManager.PrepareNextRound();
		
		StageScript.PrepareResumeGame();
		
		GameObject stageLoader = PanelManager.Instance.Push("UI/Menu/StageLoader");
		if (stageLoader != null) stageLoader.GetComponent<StageLoaderScript>().ResumeGame = true;
	}

	public void StartGameButtonClick() {
		selectedObject = UICamera.selectedObject;
		GameManager.SetSetup(new ArcadeGameSetup(GameManager.MainPlayerIndex.Value));
		PanelManager.Instance.Push("UI/Menu/SelectCharacter");
	}

	public void GalleryButtonClick() {
		selectedObject = UICamera.selectedObject;
		PanelManager.Instance.Push("UI/Menu/Gallery");
	}

	public void ChangeUserButtonClick() {

		// Returns unless a main player with a main gamepad exists; the press-to-start screen is
		// then opened and given that gamepad with sign-in forced, which lets another account be
		// chosen.
		if (!GameManager.MainPlayerIndex.HasValue) return;
		ISignedInGamer gamer = PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value);
		if (!gamer.MainGamepad.HasValue) return;
		GamepadIndex gamepad = gamer.MainGamepad.Value;
		
		PanelManager.Instance.EndFade();
		GameObject pressAToStart = PanelManager.Instance.Switch("UI/Menu/PressAToStart", true);
		PanelManager.Instance.EndFade();
		
		PressAToStartScript pressAToStartScript = pressAToStart.GetComponent<PressAToStartScript>();
		pressAToStartScript.PressedA(gamepad, true);
	}

	public void SettingsButtonClick() {
		selectedObject = UICamera.selectedObject;
		
		PanelManager.Instance.Push("UI/Menu/Settings");
	}

	public void DailyChallengeButtonClick() {
		selectedObject = UICamera.selectedObject;
		PanelManager.Instance.Push("UI/Menu/DailyChallengeMenu");
	}

	public void ExitButtonClick() {
	}
	
	private void OnExitDialog(bool ok) {
		if (ok) {
			Debug.Log("Exiting game");
			Application.Quit();
		}
	}
	
	private void Update() {
		// Cancel leaves for the press-to-start screen, whose Start clears the main player, stats,
		// unlocks and config.
		if (InputManager.MenuCancel()) {
			PanelManager.Instance.Switch("UI/Menu/PressAToStart", true);
		}
	}
}
