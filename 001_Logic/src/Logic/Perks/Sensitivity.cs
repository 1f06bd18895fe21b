/*
 * One-shot passive that applies 3.0 to pickup experience and 0.5 to armor effectiveness through
 * MulValue.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class Sensitivity : Perk
    {
        public Sensitivity()
        {
        }

        public static readonly string PerkId = "PerkSensitivity";

        public override string Id
        {
            get { return Sensitivity.PerkId; }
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
            // The Player lookup only gates the effect; when it fails, nothing is changed.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // The changes go through StageScript.Instance.PlayerLogic, not the playerLogic found
            // above, so that instance is the one modified.
            StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(3.0f);
            StageScript.Instance.PlayerLogic.ArmorEffectiveness.MulValue(0.5f);
        }
    }
}
