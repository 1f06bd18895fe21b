/*
 * Passes 0.5 to MulValue on PickupExpMultiplier and, on a fresh application, calls LevelUp twice.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Talented : Perk
    {
        public override string Id { get { return "PerkTalented"; } }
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
			// The multiplier call runs on every call, including loads, while the level-ups below
			// run only when not loading. Reloading therefore repeats the first step but not the
			// second.
			playerLogic.PickupExpMultiplier.MulValue(0.5f);
            if (!isLoading)
            {
                playerLogic.LevelUp();
                playerLogic.LevelUp();
            }
		}
    }
}
