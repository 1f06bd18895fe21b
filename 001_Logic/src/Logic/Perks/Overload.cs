/*
 * One-shot passive that passes 0.5 to the player's HealthDropRate.MulValue and 0.1 to
 * EnemyDropRateFactor.IncValue.
 */
using Logic;

namespace Logic.Perks
{
    public class Overload : Perk
    {
        public Overload()
        {
        }

        public override string Id
        {
            get { return "PerkOverload"; }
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
            // Skips both changes if the Player object or its logic component is missing.
            UnityEngine.GameObject player = UnityEngine.GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Both changes are made on every call, and neither depends on level or isLoading.
            playerLogic.HealthDropRate.MulValue(0.5f);
            playerLogic.EnemyDropRateFactor.IncValue(0.1f);
        }
    }
}
