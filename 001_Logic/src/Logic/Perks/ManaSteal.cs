/*
 * Accumulative passive that increases the mana drain factor of the three mana weapon categories
 * each time it is applied.
 */
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    public class ManaSteal : Perk
    {
        public ManaSteal()
        {
        }

        public static readonly string PerkId = "PerkManaSteal";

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
            // Exits without changes if the Player object or its logic component is not found.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Only Mana1, Mana2 and Mana3 get the 0.1 step and the Free category is left out; each
            // extra level adds another 0.1 per category.
            playerLogic.IncManaDrainFactor(WeaponCategories.Mana1, 0.1f);
            playerLogic.IncManaDrainFactor(WeaponCategories.Mana2, 0.1f);
            playerLogic.IncManaDrainFactor(WeaponCategories.Mana3, 0.1f);
        }
    }
}
