/*
 * Sets the player's always-spawn-treasure flag to true. It runs whether or not isLoading is set,
 * and repeated calls leave the flag true. A missing player object or PlayerLogicScript makes the
 * call a no-op.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk makes treasure always spawn.
    /// </summary>
    public class Curiosity : Perk
    {
        /// <summary>
        /// Static id string that can be read without an instance; Id returns it.
        /// </summary>
        public static readonly string PerkId = "PerkCuriosity";

        public override string Id
        {
            get { return PerkId; }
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

            player.SetAlwaysSpawnTreasure(true);
        }
    }
}
