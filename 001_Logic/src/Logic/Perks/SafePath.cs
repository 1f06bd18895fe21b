/*
 * One-shot passive that scales the player's hazard room and room modifier chances by 0.3.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class SafePath : Perk
    {
        public SafePath()
        {
        }

        public override string Id
        {
            get { return "PerkSafePath"; }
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
            // No change is made when the Player object or its logic component is missing.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Both factors are multiplied in place, so 1.0 becomes 0.3, and any earlier change to
            // them is kept and scaled.
            playerLogic.HazardRoomChanceFactor *= 0.3f;
            playerLogic.RoomModifierChanceFactor *= 0.3f;
        }
    }
}
