/*
 * Adds 1 to the player's speed through IncSpeed on every call, loading or not.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk increases movement speed.
    /// </summary>
    public class Haste : Perk
    {
        public Haste()
        {
        }

        public static readonly string PerkId = "PerkHaste";

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Accumulative; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Reaches the player through StageScript.Instance with no null checks, so both the
            // stage and its PlayerLogic must exist before this runs.
            StageScript.Instance.PlayerLogic.IncSpeed(1.0f);
        }
    }
}
