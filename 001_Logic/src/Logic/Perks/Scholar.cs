/*
 * Accumulative passive that adds 0.2 to the player's pickup experience multiplier each time it is
 * applied.
 */
using UnityEngine;
using Lorrevia.Utils;
using Logic;

namespace Logic.Perks
{
    public class Scholar : Perk
    {

        public Scholar()
        {
        }


        public static readonly string PerkId = "PerkScholar";

        public override string Id
        {
            get { return Scholar.PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Accumulative; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Returns early with no effect when there is no Player object or no PlayerLogicScript
            // on it.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;


            // Three levels mean three IncValue calls of 0.2 on the same multiplier.
            playerLogic.PickupExpMultiplier.IncValue(0.2f);
        }
    }
}
