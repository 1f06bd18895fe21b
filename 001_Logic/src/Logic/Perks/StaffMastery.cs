/*
 * Adds 0.1 to the Mana2 fire rate factor through IncFireRateFactor on each application. It first
 * finds the scene object named "Player" and its PlayerLogicScript, and returns without change if
 * either is missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class StaffMastery : Perk
    {
        public static readonly string PerkId = "PerkStaffMastery";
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

            // Level and isLoading are ignored, so a loading call passes the same increment again.
            playerLogic.IncFireRateFactor(WeaponCategories.Mana2, 0.1f);
        }
    }
}
