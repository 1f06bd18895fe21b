/*
 * Sets the player's lore-grants-level-up flag to true on every call, load passes included. Because
 * it only sets a flag to true, calling it again changes nothing more. A missing player object or
 * PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk makes collected lore grant level-ups.
    /// </summary>
    public class Erudite : Perk
    {
        /// <summary>
        /// Static id string that can be read without an instance; Id returns it.
        /// </summary>
        public static readonly string PerkId = "PerkErudite";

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

            player.SetLoreGrantsLevelUp(true);
        }
    }
}
