/*
 * Raises the Mana2 maximum by 25 through IncMaxMana each time the perk is applied. It first
 * locates the scene object "Player" and returns if it or its PlayerLogicScript is absent.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class StaffScavenger : Perk
    {

		public override string Id
		{
			get{ return "PerkStaffScavenger"; }
		}

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Accumulative; }
        }

		public override bool IsPassive
		{
			get { return true; }
		}

		public override void ApplyPerk (bool isLoading, int level)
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

            // The amount is fixed; level and isLoading are not consulted.
            playerLogic.IncMaxMana(WeaponCategories.Mana2, 25);
		}
    }
}
