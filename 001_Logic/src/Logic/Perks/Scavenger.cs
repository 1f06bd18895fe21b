/*
 * Accumulative passive that changes enemy drops in two ways on every application: a 0.05 step to
 * the drop rate factor and a 1.05 factor on the drop amount.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class Scavenger : Perk
    {
        public Scavenger()
        {
        }

        public static readonly string PerkId = "PerkScavenger";

        public override string Id
        {
            get { return PerkId; }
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
            // Nothing changes if the Player object or its logic component cannot be found.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Each further level repeats both calls.
            playerLogic.EnemyDropRateFactor.IncValue(0.05f);
            playerLogic.EnemyDropAmountFactor.MulValue(1.05f);
        }
    }
}
