/*
 * Adds 0.075 to the player's IgnoreWoundsChance on every call, loading or not. A missing player
 * object or PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk gives a chance of damage not registering.
    /// </summary>
    public class IgnoreWounds : Perk
    {
        public IgnoreWounds()
        {
        }

        public override string Id
        {
            get { return "PerkIgnoreWounds"; }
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

            // This is a plain addition, so calls stack linearly: three calls add 0.225 in total.
            player.IgnoreWoundsChance += 0.075f;
        }
    }
}
