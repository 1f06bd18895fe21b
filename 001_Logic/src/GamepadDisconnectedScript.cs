/*
 * Waits on the gamepad-disconnected panel until a pad presses a menu button. It then makes that
 * pad the main player's gamepad and closes the panel, resuming the stage when at most two panels
 * are stacked.
 */
using Lorrevia;
using Lorrevia.Game;
using Lorrevia.GameUtils.Mode;
using Lorrevia.Input;
using UnityEngine;

public class GamepadDisconnectedScript : MonoBehaviour {

	void Start () {
    InputManager.ClearIndices();

    Debug.Log("Starting GamepadDisconnected");
	}
	
	void Update () {
    var player = PlatformInterface.Instance.GetGamer(GameManager.MainPlayerIndex.Value);
    if (player == null) {
      return;
    }

    GamepadIndex index = default(GamepadIndex);
    if (InputManager.MenuInteract(ref index)) {
      // A press that reports no valid pad index is ignored.
      if (index == GamepadIndex.Invalid) {
        return;
      }

      Debug.Log("Changing main index to " + index);

      player.SetMainGamepad(index);
      InputManager.SetIndex(index);      

      Resume();
    }
  }

  void Resume() {
    if (StageScript.HasInstance && PanelManager.Instance.PanelCount <= 2) {
      StageScript.Instance.Resume();
    }

    PanelManager.Instance.EndFade();
    PanelManager.Instance.Pop();
  }
}
