/*
 * One-shot passive that applies a factor of 2.0 to the player's PickupDisappearTimeFactor.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class Persistence : Perk
    {
        public Persistence()
        {
        }

        public static readonly string PerkId = "PerkPersistence";

        public override string Id
        {
            get { return Persistence.PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // If the Player object or its PlayerLogicScript is missing, the method returns and
            // leaves the factor alone.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Neither level nor isLoading is read, so every call applies the same factor.
            playerLogic.PickupDisappearTimeFactor.MulValue(2.0f);
        }
    }
}
