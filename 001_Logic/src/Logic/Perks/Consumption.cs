/*
 * When not loading, adds twice the player's LevelUpPerks to the available perk upgrades and cuts
 * maximum health to 80 percent, rounded to the nearest integer.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk reduces the players maximum health by 20% but grants twice the level-up perk selections.
    /// </summary>
    public class Consumption : Perk
    {
        public static readonly string PerkId = "PerkConsumption";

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
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Both changes are one-time grants. Returning here, before any lookup, keeps a load
            // pass from granting upgrades or cutting health again.
            if (isLoading)
            {
                return;
            }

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

            player.PlayerPerks.PerkUpgradesAvailable += player.LevelUpPerks * 2f;
            // Example: a maximum of 53 becomes RoundToInt(42.4) = 42.
            player.Health.MaxValue = Mathf.RoundToInt(player.Health.MaxValue * 0.8f);
        }
    }
}
