/*
 * Accumulative passive that adds 0.25 to the player's ManaRegenerationFromDamage on each
 * application.
 */
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    public class Sacrifice : Perk
    {
        public const string PerkId = "PerkSacrifice";

        public Sacrifice()
        {
        }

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
            // The early returns leave the stat untouched when Player or its PlayerLogicScript
            // cannot be found.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Each level taken makes one more IncValue call with 0.25, so four levels make four
            // such calls.
            playerLogic.ManaRegenerationFromDamage.IncValue(0.25f);
        }
    }
}
