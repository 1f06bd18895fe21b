/*
 * Cuts maximum health to a quarter, rounded to the nearest integer. It also scales the level-up
 * health multiplier by 0.25 and adds 1 to health regeneration. All three steps run on every call,
 * load passes included.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk reduces the player's maximum health to 25% but gives more health regeneration.
    /// </summary>
    public class Highlander : Perk
    {
        public Highlander()
        {
        }

        public static readonly string PerkId = "PerkHighlander";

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

            // Example: a maximum of 100 becomes 25, and 60 becomes 15. Current Health.Value is not
            // reduced here.
            player.Health.MaxValue = Mathf.RoundToInt(player.Health.MaxValue * 0.25f);
            player.LevelUpHealthMultiplier *= 0.25f;
            player.HealthRegeneration.IncValue(1f);
        }
    }
}
