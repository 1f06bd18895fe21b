/*
 * Adds 100 to the player's maximum and current health and calls MulSpeed(0.8), reaching the player
 * through the stage singleton.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class UnnaturalStrength : Perk
    {
        public override string Id
        {
            get { return "PerkUnnaturalStrength"; }
        }

        public override PerkCategories PerkCategory {get { return PerkCategories.OneShot; }}

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // The maximum is raised before current health, and both changes repeat on every call,
            // including loads.
            StageScript.Instance.PlayerLogic.Health.MaxValue += 100;
            StageScript.Instance.PlayerLogic.Health.Value += 100;
            StageScript.Instance.PlayerLogic.MulSpeed(0.8f);
        }
    }
}
