/*
 * Passes 1.25 to MulValue on the player's SprintSpeedFactor, reaching the player through the stage
 * singleton.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Sprinter : Perk
    {
        public static readonly string PerkId = "PerkSprinter";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory {get { return PerkCategories.OneShot; }}
        public override bool IsPassive { get { return true; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // isLoading and level are not consulted, and PlayerLogic is used directly.
            StageScript.Instance.PlayerLogic.SprintSpeedFactor.MulValue(1.25f);
        }
    }
}
