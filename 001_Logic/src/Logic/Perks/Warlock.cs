/*
 * Accumulative passive perk that raises the player's pickup mana multiplier by 0.2 through
 * IncValue each time it is applied, whatever the level. It finds the Player object's logic
 * component and does nothing when either lookup fails.
 */
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class Warlock : Perk
    {
        public const string PerkId = "PerkWarlock";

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
            GameObject go = GameObject.Find("Player");
            if (go == null)
                return;

            PlayerLogicScript playerLogic = go.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            playerLogic.PickupManaMultiplier.IncValue(0.2f);
        }
    }
}
