/*
 * Raises the player's amulet charge rate by 0.15 through IncValue each time ApplyPerk runs,
 * including when isLoading is set. The call does nothing if no "Player" object or no
 * PlayerLogicScript is found.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk increases the amulet charge rate.
    /// </summary>
    public class Channeling : Perk
    {
        public Channeling()
        {
        }

        /// <summary>
        /// Static id string that can be read without an instance; Id returns it.
        /// </summary>
        public static readonly string PerkId = "PerkChanneling";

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

            player.AmuletChargeRate.IncValue(0.15f);
        }
    }
}
