/*
 * Grows maximum health by 30 percent, rounded up, and adds twice that amount to current health. It
 * then cuts each mana pool's maximum to 80 percent, also rounded up.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class VitalEnergy : Perk
    {
        public static readonly string PerkId = "PerkVitalEnergy";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.Reusable; } }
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

            // The bonus comes from the current maximum, e.g. 100 gives 30, so the maximum becomes
            // 130 and current health rises by 60.
            int health = Mathf.CeilToInt(playerLogic.Health.MaxValue * 0.3f);
            playerLogic.Health.MaxValue += health;
            playerLogic.Health.Value += health * 2;

            // CeilToInt rounds fractions up, e.g. a maximum of 99 becomes 80 from 79.2. Current
            // mana values are left unchanged here.
            playerLogic.Mana1.MaxValue = Mathf.CeilToInt(playerLogic.Mana1.MaxValue * 0.8f);
            playerLogic.Mana2.MaxValue = Mathf.CeilToInt(playerLogic.Mana2.MaxValue * 0.8f);
            playerLogic.Mana3.MaxValue = Mathf.CeilToInt(playerLogic.Mana3.MaxValue * 0.8f);
        }
    }
}
