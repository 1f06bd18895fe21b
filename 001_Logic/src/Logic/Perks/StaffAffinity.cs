/*
 * Shifts damage toward the Mana2 weapon category: its category damage boost gets MulValue(1.15)
 * while Mana1 and Mana3 get MulValue(0.9). The player is found by the scene name "Player", and the
 * method returns if it or its PlayerLogicScript is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class StaffAffinity : Perk
    {
        public static readonly string PerkId = "PerkStaffAffinity";
        public override string Id { get { return PerkId; }}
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

            // Runs on load as well and ignores level, so each call passes the same three factors
            // again.
            playerLogic.CategoryDamageBoost(WeaponCategories.Mana2).MulValue(1.15f);
            playerLogic.CategoryDamageBoost(WeaponCategories.Mana1).MulValue(0.9f);
            playerLogic.CategoryDamageBoost(WeaponCategories.Mana3).MulValue(0.9f);
        }
    }
}
