/*
 * Passes 0.9 to MulValue on the player's Mana1 category mana usage factor. It first finds the
 * "Player" object and its PlayerLogicScript, and returns if either is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class SpellProficiency : Perk
    {
        public static readonly string PerkId = "PerkSpellProficiency";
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

            // Runs regardless of level and isLoading, so each call passes the factor again,
            // including calls made while loading.
            playerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(0.9f);
        }
    }
}
