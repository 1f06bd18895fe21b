/*
 * On a fresh application, multiplies the player's RoomModifierChanceFactor by 2.5 and passes 1.25
 * to MulValue on PickupExpMultiplier. Nothing happens while loading.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class StrangeWorld : Perk
    {
        public static readonly string PerkId = "PerkStrangeWorld";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.OneShot; } }
        public override bool IsPassive { get { return false; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // The loading check comes before the scene lookup, so a load returns at once and the
            // two changes are made only on a fresh pick.
            if (isLoading)
            {
                return;
            }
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
            playerLogic.RoomModifierChanceFactor *= 2.5f;
            playerLogic.PickupExpMultiplier.MulValue(1.25f);
        }
    }
}
