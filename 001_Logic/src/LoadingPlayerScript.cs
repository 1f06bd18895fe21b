/*
 * Polls each frame until stats, unlocks, config and the asset cache are initialised, then switches
 * to the main menu once.
 */
using UnityEngine;

public class LoadingPlayerScript : MonoBehaviour
{
	private bool switched;
	private void Update () {
		if (!switched) {
			if (GameStats.Initialized && UnlockManager.Initialized && Config.GameConfig.Initialized && AssetCache.Initialized) {
				switched = true;
				PanelManager.Instance.EndFade();
				PanelManager.Instance.Switch("UI/Menu/MainMenu", true);
			}
		}
	}
}
