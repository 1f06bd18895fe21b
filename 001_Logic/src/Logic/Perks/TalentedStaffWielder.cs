/*
 * Adds 0.05 to the Mana2 mana regeneration multiplier through IncManaRegenerationMultiplier. It
 * first locates the "Player" object and its PlayerLogicScript, and returns if either is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class TalentedStaffWielder : Perk
    {
        public static readonly string PerkId = "PerkTalentedStaffWielder";
        public override string Id { get { return PerkId; } }

        public override PerkCategories PerkCategory { get { return PerkCategories.Accumulative; } }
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
			// The step is fixed per call; level and isLoading are not used, so a loading call
			// passes it again.
			playerLogic.IncManaRegenerationMultiplier(WeaponCategories.Mana2, 0.05f);
		}
    }
}
