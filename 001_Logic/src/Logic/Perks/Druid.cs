/*
 * Raises the player's pickup health multiplier by 0.2 through IncValue on every call, loading or
 * not, so the effect grows with each application.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk increases the amount of health restored when picking up a health pack.
    /// </summary>
    public class Druid : Perk
    {
        /// <summary>
        /// Const id, fixed at compile time, so it can be used wherever a constant is required, such
        /// as a switch case label.
        /// </summary>
        public const string PerkId = "PerkDruid";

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
            var playerObj = GameObject.Find("Player");
            if (null == playerObj)
            {
                return;
            }

            var player = playerObj.GetComponent<PlayerLogicScript>();
            if (null == player)
            {
                return;
            }

            player.PickupHealthMultiplier.IncValue(0.2f);
        }
    }
}
