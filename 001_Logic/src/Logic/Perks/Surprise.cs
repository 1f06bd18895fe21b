/*
 * On a fresh application, asks the player's PlayerPerks to run UpgradeSinglePerk with false;
 * during loading it does nothing.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Surprise : Perk
    {
        public static readonly string PerkId = "PerkSurprise";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.Reusable; } }
        public override bool IsPassive { get { return false; } }

		public override void ApplyPerk (bool isLoading, int level)
		{
            // Skipping on load means a reload does not call UpgradeSinglePerk again.
            if (isLoading)
            {
                return;
            }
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
            // This perk only triggers the upgrade; which perk gets upgraded is decided inside
            // UpgradeSinglePerk.
            playerLogic.PlayerPerks.UpgradeSinglePerk(false);
		}
    }
}
