/*
 * One-shot passive that switches on good shrine effects for the player's logic component.
 */
using Logic;

namespace Logic.Perks
{
    public class Oracle : Perk
    {
        public Oracle()
        {
        }

        public static readonly string PerkId = "PerkOracle";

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
            // Returns without effect when the Player object or its PlayerLogicScript is missing.
            UnityEngine.GameObject player = UnityEngine.GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Neither level nor isLoading is read, so every application makes this identical call.
            playerLogic.SetGoodShrineEffects(true);
        }
    }
}
