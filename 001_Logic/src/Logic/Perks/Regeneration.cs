/*
 * One-shot passive that adds health regeneration at fight start while cutting the value of health
 * pickups.
 */
using UnityEngine;
using Logic;

namespace Logic.Perks
{
    public class Regeneration : Perk
    {
        public Regeneration()
        {
        }

        public override string Id
        {
            get { return "PerkRegeneration"; }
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
            // Returns early and changes nothing when the Player object or its logic component is
            // absent.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // FightStartHealthRegeneration is raised directly with += 0.4, while the pickup
            // multiplier goes through MulValue with 0.25.
            playerLogic.FightStartHealthRegeneration += 0.4f;
            playerLogic.PickupHealthMultiplier.MulValue(0.25f);
        }
    }
}
