/*
 * One-shot passive that shifts pickup value from health toward mana on the player's logic
 * component.
 */
using Logic;

namespace Logic.Perks
{
    public class ManaFocus : Perk
    {
        public ManaFocus()
        {
        }

        public override string Id
        {
            get { return "PerkManaFocus"; }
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
            // Has no effect when the Player object or its PlayerLogicScript is missing.
            UnityEngine.GameObject player = UnityEngine.GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Mana pickups go through IncValue with 1.60, while health pickups go through MulValue
            // with 0.6, so the two multipliers are changed by different operations.
            playerLogic.PickupManaMultiplier.IncValue(1.60f);
            playerLogic.PickupHealthMultiplier.MulValue(0.6f);
        }
    }
}
