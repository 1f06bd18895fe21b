using System.Collections.Generic;
using Lorrevia.GameUtils.Mode;
using UnityEngine;

/// <summary>
/// Shows the items the finished run unlocked, one card per Continue; after the last one it goes
/// on as EndAction says: back to the menus, or a new run with the same setup.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class ItemUnlockedScript : MonoBehaviour
{
	public enum EndActions
	{
		MainMenu,
		Retry
	}

	public EndActions EndAction = EndActions.MainMenu;
	public CardScript Card;

	private List<UnlockManager.UnlockItem> items;
	private int shown;

	void Start()
	{
		Logic.Mode.ArcadeGameData agd;
		GameManager.TryGetCurrentGame(out agd);
		items = agd.UnlockedItems;
		Card.SetItem(items[shown++]);
	}

	public void OnContinueClick()
	{
		if (shown < items.Count)
		{
			Card.SetItem(items[shown++]);
			return;
		}

		if (JukeboxScript.Instance != null)
		{
			JukeboxScript.Instance.Stop();
		}

		// The same endings as the score breakdown's when nothing was unlocked.
		if (EndAction == EndActions.Retry)
		{
			GameManager.PersistentData.ClearRound();
			GameManager.PersistentData.PrepareNextRound();

			GameObject go = PanelManager.Instance.Push("UI/Menu/StageLoader");
			if (go != null)
			{
				go.GetComponent<StageLoaderScript>().LoadNextLevel = false;
			}
		}
		else
		{
			if (StageScript.Instance.Difficulty == GameDifficulty.DailyChallenge)
			{
				MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.DailyChallenge;
			}
			else
			{
				MenuScreenScript.StartPanel = MenuScreenScript.MainMenuStartPanels.MainMenu;
			}

			GameManager.Clear();
			PanelManager.Instance.Push("UI/Menu/FadeToScene");
		}
	}
}
