/*
 * Calls SetAllowDistributeAmmo(true) on the player. It first finds the "Player" object and its
 * PlayerLogicScript, and returns if either is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Trader : Perk
    {
        public override string Id { get { return "PerkTrader"; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.OneShot; } }
        public override bool IsPassive { get { return true; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject player = GameObject.Find("Player");
            if (player == null)
            {
                return;
            }
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
            {
                return;
            }
            
            // Passing the constant true means repeated calls, including on load, request the same
            // setting.
            playerLogic.SetAllowDistributeAmmo(true);
        }
    }
}
