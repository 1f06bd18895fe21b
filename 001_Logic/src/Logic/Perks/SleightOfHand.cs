/*
 * Doubles the player's weapon switch speed when the perk is applied. It finds the player by the
 * scene object name "Player" and returns without change if that object or its PlayerLogicScript is
 * missing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class SleightOfHand : Perk
    {
        public static readonly string PerkId = "PerkSleightOfHand";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory{get { return PerkCategories.OneShot; }}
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
            // Runs on every call, including loads, and ignores level, so each call doubles the
            // current value again.
            playerLogic.WeaponSwitchSpeed *= 2f;
        }
    }
}
