using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The perks the player holds, a card each with its level; Back resumes the game.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class PlayerPerksScript : MonoBehaviour
{
	public UIGrid Grid;
	public GameObject CardPrefab;

	void Awake()
	{
		PlayerPerks playerPerks = StageScript.Instance.PlayerLogic.PlayerPerks;
		List<PlayerPerks.PlayerPerk> perks = playerPerks.GetPassivePerks();
		foreach (PlayerPerks.PlayerPerk perk in playerPerks.GetAccumulativePerks())
		{
			if (perk.Level > 0 && !perks.Contains(perk)) perks.Add(perk);
		}

		foreach (PlayerPerks.PlayerPerk perk in perks)
		{
			NGUITools.AddChild(Grid.gameObject, CardPrefab).GetComponent<CardScript>().SetPerk(perk, perk.Level);
		}
		Grid.Reposition();
	}

	public void BackButtonClick()
	{
		StageScript.Instance.Resume();
		PanelManager.Instance.Pop();
	}
}
