/*
 * One-shot passive that lets the player sprint sideways by setting a flag on the stage's player
 * movement.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class Nimble : Perk
    {
        public Nimble()
        {
        }

        public static readonly string PerkId = "PerkNimble";

        public override string Id
        {
            get { return Nimble.PerkId; }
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
            // Unlike most perks here, it skips the Player lookup and assigns a plain true, so
            // repeated calls change nothing further.
            StageScript.Instance.PlayerMove.CanSprintSideways = true;
        }
    }
}
