/*
 * Reusable active perk that adds a quarter of each maximum back into health and the four mana
 * pools.
 */
using Logic;

namespace Logic.Perks
{
    public class Meditation : Perk
    {
        public Meditation()
        {
        }

        public override string Id
        {
            get { return "PerkMeditation"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Returns before any refill if the Player object or its logic component is missing.
            UnityEngine.GameObject player = UnityEngine.GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Each pool gains a quarter of its own MaxValue on top of its current Value, so a pool
            // with maximum 100 at 60 is assigned 85.
            playerLogic.Health.Value += playerLogic.Health.MaxValue / 4;
            playerLogic.ManaFree.Value += playerLogic.ManaFree.MaxValue / 4;
            playerLogic.Mana1.Value += playerLogic.Mana1.MaxValue / 4;
            playerLogic.Mana2.Value += playerLogic.Mana2.MaxValue / 4;
            playerLogic.Mana3.Value += playerLogic.Mana3.MaxValue / 4;
        }
    }
}
