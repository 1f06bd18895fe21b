/*
 * Accumulative passive that trades mana capacity for fire rate in every weapon category on each
 * application.
 */
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    public class Obliterator : Perk
    {
        public Obliterator()
        {
        }

        public override string Id
        {
            get { return "PerkObliterator"; }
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
            // Nothing happens if the Player object or its logic component is absent.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // The integer values 0 to 3 are cast to WeaponCategories. For each one the fire rate
            // factor gets a 0.1 step and the mana maximum drops to 80 percent rounded up, so 47
            // becomes 38 and a second level takes it to 31.
            for (int i = 0; i < 4; ++i)
            {
                playerLogic.IncFireRateFactor((WeaponCategories)i, 0.1f);
                LimitedFloat2 mana = playerLogic.GetMana((WeaponCategories)i);
                mana.MaxValue = Mathf.CeilToInt(mana.MaxValue * 0.8f);
            }
        }
    }
}
