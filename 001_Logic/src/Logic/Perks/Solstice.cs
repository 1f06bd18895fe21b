/*
 * Trades room health for current health: RoomHealthFactor is scaled by 0.8 and the player loses
 * two thirds of current health, e.g. 90 health drops by 60 to 30.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Solstice : Perk
    {
        public override string Id { get { return "PerkSolstice"; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.OneShot; } }
        public override bool IsPassive { get { return false; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Takes the player from the stage singleton rather than searching the scene by name.
            PlayerLogicScript playerLogic = StageScript.Instance.PlayerLogic;
            if (playerLogic == null)
            {
                return;
            }
            playerLogic.RoomHealthFactor *= 0.8f;
            playerLogic.Health.Value -= playerLogic.Health * 2 / 3;
        }
    }
}
