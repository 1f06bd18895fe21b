/*
 * Adds 0.1 to the player's ManaFreeRegenerationMultiplier through IncValue. It first locates the
 * "Player" object and its PlayerLogicScript, and returns if either is absent.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class WandLink : Perk
    {
        public static readonly string PerkId = "PerkWandLink";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory{get { return PerkCategories.Accumulative; }}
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

            // The step is fixed and runs on a load as well as on a fresh pick.
            playerLogic.ManaFreeRegenerationMultiplier.IncValue(0.1f);
        }
    }
}
