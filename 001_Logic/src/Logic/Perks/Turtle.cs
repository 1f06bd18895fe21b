/*
 * Passes 0.8 to MulValue on the player's DamageBoost and adds 0.4 to ArmorEffectiveness through
 * IncValue. It first locates the "Player" object and its PlayerLogicScript, and returns if either
 * is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Turtle : Perk
    {
        public static readonly string PerkId = "PerkTurtle";
        public override string Id { get { return PerkId; } }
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

            // Both changes run on every call, including loads, and ignore level.
            playerLogic.DamageBoost.MulValue(0.8f);
            playerLogic.ArmorEffectiveness.IncValue(0.4f);
        }
    }
}
