/*
 * Calls IncValue(1) on the player's PickupAttrackDistance each time the perk is applied. It first
 * finds the scene object named "Player" and its PlayerLogicScript, and returns if either is
 * absent.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Telekinetic : Perk
    {
        public override string Id { get { return "PerkTelekinetic"; } }
        public override PerkCategories PerkCategory{get { return PerkCategories.Accumulative; } }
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
            
			// Level and isLoading are ignored, so each call, including one during loading, passes
			// the same step.
			playerLogic.PickupAttrackDistance.IncValue(1);
		}
    }
}
