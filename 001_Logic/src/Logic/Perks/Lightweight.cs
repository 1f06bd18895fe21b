/*
 * Adds 3 to the player's speed through IncSpeed and cuts maximum health to 80 percent on every
 * call, loading or not.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk decreases max health but increases movement speed
    /// </summary>
    public class Lightweight : Perk
    {
        public Lightweight()
        {
        }

        public override string Id
        {
            get { return "PerkLightweight"; }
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
            StageScript.Instance.PlayerLogic.IncSpeed(3f);
            // CeilToInt rounds the reduced maximum up: 53 becomes 42.4, then 43. The stage and its
            // PlayerLogic must exist, because nothing checks them for null.
            StageScript.Instance.PlayerLogic.Health.MaxValue = Mathf.CeilToInt(StageScript.Instance.PlayerLogic.Health.MaxValue * 0.8f);
        }
    }
}
