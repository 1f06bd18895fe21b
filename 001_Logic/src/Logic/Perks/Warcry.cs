/*
 * Accumulative passive perk that adds 0.05 to the player's fight-start health regeneration each
 * time it is applied, so three applications give 0.15 more. It stops silently if the Player object
 * or its logic component is missing.
 */
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class Warcry : Perk
    {
        public static readonly string PerkId = "PerkWarcry";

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

            playerLogic.FightStartHealthRegeneration += 0.05f;
        }
    }
}
