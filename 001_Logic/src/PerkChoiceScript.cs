using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// The level-up perk choice: offers the player's random perks, a button each. The chosen perk is
/// upgraded, each offered perk's appearance is counted in the stats, and the game resumes.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class PerkChoiceScript : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject PerkButtonPrefab;

	private List<PlayerPerks.PlayerPerk> perks;

	void Awake()
	{
		PlayerLogicScript player = StageScript.Instance.PlayerLogic;
		// Spends the upgrade at once, so the HUD sees how many remain right after the push.
		perks = player.PlayerPerks.GetRandomPerks(player.PerkSelection);
		for (int i = 0; i < perks.Count; i++)
		{
			GameObject go = NGUITools.AddChild(Grid.gameObject, PerkButtonPrefab);
			// The two-digit name orders the keys and holds the index OnPerkClick parses back.
			go.name = GameMath.IntToString(i, "D2");
			go.GetComponent<GuiPerkButton>().SetPerk(perks[i]);
			UIEventListener.Get(go).onClick += OnPerkClick;
		}
		Grid.Reposition();
	}

	private void OnPerkClick(GameObject button)
	{
		PlayerPerks.PlayerPerk chosen = perks[int.Parse(button.name)];
		foreach (PlayerPerks.PlayerPerk perk in perks)
		{
			GameStats.AddPerkAppearance(perk.Id, perk == chosen);
		}
		StageScript.Instance.PlayerLogic.PlayerPerks.UpgradePerk(chosen);

		StageScript.Instance.Resume();
		PanelManager.Instance.Pop();
	}
}
