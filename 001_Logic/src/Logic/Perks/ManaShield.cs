/*
 * Accumulative passive that passes 0.2 to the player's ManaShieldFactor.IncValue on every
 * application.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class ManaShield : Perk
    {
        public ManaShield()
        {
        }

        public static readonly string PerkId = "PerkManaShield";

        public override string Id
        {
            get { return ManaShield.PerkId; }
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
            // Returns early and leaves the factor untouched when Player or its PlayerLogicScript
            // is absent.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // The category is accumulative and the amount is fixed, so three applications make
            // three IncValue calls of 0.2 each.
            playerLogic.ManaShieldFactor.IncValue(0.2f);
        }
    }
}
