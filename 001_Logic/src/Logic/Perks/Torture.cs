/*
 * Adds 0.25 to the player's StateEffectDurationFactor through IncValue. It first locates the scene
 * object named "Player" and its PlayerLogicScript, and returns if either is absent.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Torture : Perk
    {
        public static readonly string PerkId = "PerkTorture";
        public override string Id { get { return PerkId; } }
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

            // The increment is the same on every call, whether loading or not, and does not scale
            // with level.
            playerLogic.StateEffectDurationFactor.IncValue(0.25f);
        }
    }
}
