/*
 * Shows the perk card for a found secret; Init must run before the panel is seen, and continuing
 * resumes the stage and pops this panel.
 */
using UnityEngine;
using Lorrevia.GameUtils;
using Lorrevia.Game;
using Logic.Perks;

[RequireComponent(typeof(UIPanel))]
public class SecretScript : MonoBehaviour
{
    public CardScript PerkCard;

    public void Init(PlayerPerks.PlayerPerk playerPerk)
    {
        PerkCard.SetPerk(playerPerk, playerPerk.Level);
        PerkCard.gameObject.SetActive(true);
    }

    public void OnContinueClick()
    {
		StageScript.Instance.Resume();
        PanelManager.Instance.Pop();
    }
}
