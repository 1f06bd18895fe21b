/*
 * Calls SetSpawnGoodTreasure(true) on the player and multiplies TreasureSpawnFactor by 1.5. It
 * first finds the "Player" object and its PlayerLogicScript.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Trickster : Perk
    {
        public static readonly string PerkId = "PerkTrickster";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.OneShot; } }
        public override bool IsPassive { get { return true; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject player = GameObject.Find("Player");
            if (player == null)
            {
                return;
            }
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
            {
                return;
            }

            playerLogic.SetSpawnGoodTreasure(true);
            // The multiplication runs on every call, loads included, so calls compound: two calls
            // give 2.25 times the starting factor.
            playerLogic.TreasureSpawnFactor *= 1.5f;
        }
    }
}
