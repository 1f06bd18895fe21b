/*
 * Adds 0.1 to the player's FightStartManaRegeneration on each application. It first locates the
 * "Player" object and its PlayerLogicScript, and returns if either is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Vigilant : Perk
    {
        public static readonly string PerkId = "PerkVigilant";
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

            // This is plain addition, so calls accumulate: three calls raise the value by 0.3, and
            // loading calls add as well.
            playerLogic.FightStartManaRegeneration += 0.1f;
        }
    }
}
