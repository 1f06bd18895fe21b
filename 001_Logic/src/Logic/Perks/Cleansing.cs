/*
 * Turns on the player's infinite-mana-until-hit state through EnableInfiniteManaUntilHit, but only
 * when isLoading is false. A load pass still finds the player and then changes nothing.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk grants infinite mana until the player is hit.
    /// </summary>
    public class Cleansing : Perk
    {
        public override string Id
        {
            get { return "PerkCleansing"; }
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

            // Only a fresh activation starts the mode; a load pass returns here without calling
            // EnableInfiniteManaUntilHit.
            if (!isLoading)
            {
                player.EnableInfiniteManaUntilHit();
            }
        }
    }
}
