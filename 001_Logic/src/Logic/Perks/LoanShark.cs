/*
 * Adds 30 to the player's score-drop experience through IncValue on every call, load passes
 * included, so applications stack. A missing player object or PlayerLogicScript ends the call
 * early.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk makes score drops give more experience.
    /// </summary>
    public class LoanShark : Perk
    {
        public LoanShark()
        {
        }

        /// <summary>
        /// Static id string that can be read without an instance; Id returns it.
        /// </summary>
        public static readonly string PerkId = "PerkLoanShark";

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

            // Example: two calls raise the value by 60 in total.
            player.ScoreDropsExperience.IncValue(30);
        }
    }
}
