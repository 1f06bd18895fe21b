/*
 * Adds 20 to the player's maximum health on every call, loading or not; current health is not
 * raised with it. A missing player object or PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk increases your max health.
    /// </summary>
    public class LifeAwareness : Perk
    {
        public LifeAwareness()
        {
        }

        public override string Id
        {
            get { return "PerkLifeAwareness"; }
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

            // This is a flat addition, so applications stack linearly: three calls add 60, turning
            // a maximum of 100 into 160.
            player.Health.MaxValue += 20;
        }
    }
}
