/*
 * Passes 1.75 to MulValue on the player's experience, health and mana pickup multipliers, and 0.25
 * on PickupDisappearTimeFactor. It first finds the "Player" object and its PlayerLogicScript.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Volatile : Perk
    {
		public override string Id
		{
			get{ return "PerkVolatile"; }
		}
        public override PerkCategories PerkCategory { get { return PerkCategories.OneShot; } }

		public override bool IsPassive
		{
			get{ return true; }
		}

		public override void ApplyPerk (bool isLoading, int level)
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
            // All four calls run on every application, loading included, and ignore level.
            playerLogic.PickupExpMultiplier.MulValue(1.75f);
			playerLogic.PickupHealthMultiplier.MulValue(1.75f);
			playerLogic.PickupManaMultiplier.MulValue(1.75f);
			playerLogic.PickupDisappearTimeFactor.MulValue(0.25f);
		}
	}
}
