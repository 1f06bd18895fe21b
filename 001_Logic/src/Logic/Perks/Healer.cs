/*
 * Doubles the player's health drop rate through MulValue on every call, load passes included. A
 * missing "Player" object or PlayerLogicScript ends the call without any change.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk doubles the chance of a killed enemy drops health.
    /// </summary>
    public class Healer : Perk
    {
        public Healer()
        {
        }

        /// <summary>
        /// Const id, fixed at compile time; Id returns the same string.
        /// </summary>
        public const string PerkId = "PerkHealer";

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

            // Each call multiplies again, so two calls give a factor of 4.
            player.HealthDropRate.MulValue(2f);
        }
    }
}
