/*
 * Adds three perk upgrades when isLoading is false. It then halves the player's current health and
 * maximum health on every call, load passes included. Only the upgrade grant depends on isLoading.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk reduces the players health by 50% but grants three additional perk choices immediately.
    /// </summary>
    public class DarkPact : Perk
    {
        public static readonly string PerkId = "PerkDarkPact";

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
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

            if (!isLoading)
            {
                player.PlayerPerks.PerkUpgradesAvailable += 3;
            }

            // Current health is halved before the maximum, so both drop by the same factor.
            // Example: 80 of 100 becomes 40 of 50.
            player.Health.Value *= 0.5f;
            player.Health.MaxValue /= 2;
        }
    }
}
