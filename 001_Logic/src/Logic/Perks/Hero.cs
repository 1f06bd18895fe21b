/*
 * Multiplies the player's champion spawn rate by 2 and champion drop rate by 1.4 on every call,
 * loading or not. A missing player object or PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk double the chances of a champion spawning and increases the drop chance for their loot.
    /// </summary>
    public class Hero : Perk
    {
        public Hero()
        {
        }

        /// <summary>
        /// Static id string that can be read without an instance.
        /// </summary>
        public static readonly string PerkId = "PerkHero";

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

            // Both use MulValue, so repeated calls compound: two calls give factors of 4 and 1.96.
            player.ChampionSpawnRate.MulValue(2f);
            player.ChampionDropRate.MulValue(1.4f);
        }
    }
}
