/*
 * Runs the title screen. Start clears the game, main player, stats, unlocks, config, input
 * indices, and each gamer's main gamepad and presence. A gamepad press leads either to a sign-in
 * prompt or straight to binding that pad. It then switches to the loading panel and makes sure a
 * storage device is ready. Only then are the player's config, stats and unlocks initialised, which
 * the loading panel waits for before opening the main menu.
 */
using UnityEngine;
using Lorrevia.GameUtils.Mode;
using System;
using Lorrevia;
using Lorrevia.Utils;
using Lorrevia.Input;
using Lorrevia.Game;
using Lorrevia.Game.Storage;

public class PressAToStartScript : MonoBehaviour
{
	/// <summary>
	/// True while a storage-device prompt is open; Update and OnClick ignore input then.
	/// </summary>
	private bool interacting;
	
	private void Start() {
		GameManager.Clear();
		GameManager.ClearMainPlayer();
		GameStats.ClearInstance();
		UnlockManager.ClearInstance();
		Config.GameConfig.ClearInstance();
		InputManager.ClearIndices();
		
		foreach (ISignedInGamer gamer in PlatformInterface.Instance.Gamers) {
			gamer.ClearMainGamepad();
			
			PlatformInterface.Instance.ClearPresence(gamer.PlayerIndex);
		}
	}
	
	private void Update () {
		GamepadIndex gamepad = (GamepadIndex) 0;
		// MenuInteract fills in which gamepad pressed.
		if (!interacting && InputManager.MenuInteract(ref gamepad)) PressedA(gamepad, false);
	}

	public void PressedA(GamepadIndex whoPressed, bool forceShowSignIn) {
		
		Debug.Log("Press A to Start pressed by gamepad " + whoPressed);
		if (whoPressed == GamepadIndex.Invalid) return;
		
		ISignedInGamer gamer = PlatformInterface.Instance.GetGamer(whoPressed);
		// An unsigned pad, or a forced request from change-user, shows the sign-in UI, and its
		// callback continues on the same path.
		if (gamer == null || forceShowSignIn) {
			PlatformInterface.Instance.ShowSignIn(whoPressed, false, OnSignedIn);
		} else {
			GamerPressedA(gamer, whoPressed);
		}
		
	}
	
	public void OnClick() {
		if (interacting) return;
		// A pointer click has no gamepad, so PressedA stops at its Invalid check.
		PressedA(GamepadIndex.Invalid, false);
	}

	private void GamerPressedA(ISignedInGamer gamer, GamepadIndex gamepad) {
		
		gamer.SetMainGamepad(gamepad);
		
		PanelManager.Instance.Switch("UI/Menu/LoadingPlayer", true);
		
		if (!StorageManager.Instance.PlayerStorageDeviceReady(gamer.PlayerIndex)) {
			Debug.Log("Storage is not ready, asking for storage");
			interacting = true;
			StorageManager.Instance.AskForStorageDevice(gamer.PlayerIndex, OnStorageSelected);
		} else {
			PlayerChosen(gamer);	
		}
	}
	
	private void OnSignedIn(ISignedInGamer gamer, GamepadIndex gamepadIndex) {
		if (gamer != null) {
			Debug.Log("Gamer signed in: " + gamepadIndex);
			// Exceptions from the continuation are logged instead of being thrown into the sign-in
			// callback.
			try {
				GamerPressedA(gamer, gamepadIndex);
			} catch (Exception e) {
				Debug.LogException(e);
			}
			
		} else  {
			Debug.Log("Sign in cancelled");
		}
	}

	private void PlayerChosen(ISignedInGamer gamer) {
		
		Debug.Log("Choosing main player: " + gamer.Gamertag + " - PlayerIndex " + gamer.PlayerIndex);
		GameManager.Clear();
		GameManager.SetMainPlayer(gamer.PlayerIndex);
		if (gamer.MainGamepad != null) InputManager.SetIndex(gamer.MainGamepad.Value);
		
		Config.GameConfig.InitInstance(gamer.PlayerIndex);
		
		GameStats.InitInstance(gamer.PlayerIndex);
		UnlockManager.InitInstance(gamer.PlayerIndex);
		
	}

	private void OnStorageSelected(IStorageDevice device, PlayerIndex who) {

		interacting = false;
		if (device != null) {
			Debug.Log("Storage device selected.");
			PlayerChosen(device.Gamer);
		} else {
			Debug.Log("No device selected.");
		}
	}

}
