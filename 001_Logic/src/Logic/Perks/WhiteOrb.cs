/*
 * Reusable, non-passive perk that heals the player by half of maximum health when applied, after
 * finding the Player object and its logic component.
 */
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class WhiteOrb : Perk
    {
        public override string Id
        {
            get { return "PerkWhiteOrb"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        //heals player 50% HP
        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject go = GameObject.Find("Player");
            if (go == null)
                return;

            PlayerLogicScript playerLogic = go.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Adds half of MaxValue to the current value, e.g. 40 of 100 becomes 90. The level
            // argument does not change the amount.
            playerLogic.Health.Value += playerLogic.Health.MaxValue / 2;
        }        
    }
}
