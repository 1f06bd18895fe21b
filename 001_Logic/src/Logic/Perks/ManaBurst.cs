/*
 * One-shot passive that trades mana efficiency for damage on the player's PlayerLogicScript.
 */
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    public class ManaBurst : Perk
    {
        public ManaBurst()
        {
        }

        public static readonly string PerkId = "PerkManaBurst";

        public override string Id
        {
            get { return ManaBurst.PerkId; }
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
            // Nothing changes if the Player object or its logic component cannot be found.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // The damage boost gets a factor of 2, while the mana usage of all four categories
            // below gets a factor of 3, so no category escapes the cost.
            playerLogic.DamageBoost.MulValue(2);
            playerLogic.CategoryManaUsageFactor(WeaponCategories.Free).MulValue(3);
            playerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(3);
            playerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(3);
            playerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(3);
        }
    }
}
