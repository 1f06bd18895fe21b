/*
 * Trades health, movement speed and damage for faster firing and better mana regeneration. Current
 * and maximum health go to 60 percent and the level-up health multiplier drops to 60 percent.
 * Speed is scaled by 0.8 and damage by 0.75. Every call applies all of these changes, load passes
 * included.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk decreases the players maximum health by 40%, movement speed and damage but increases attack speed and mana regen.
    /// </summary>
    public class Elder : Perk
    {
        public static readonly string PerkId = "PerkElder";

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
            var playerObj = GameObject.Find("Player");
            if (null == playerObj)
            {
                return;
            }

            var player = playerObj.GetComponent<PlayerLogicScript>();
            if (null == player)
            {
                return;
            }

            // Current health is scaled before the maximum. Example: 80 of 100 becomes 48 of 60.
            player.Health.Value *= 0.6f;
            player.Health.MaxValue = Mathf.RoundToInt(player.Health.MaxValue * 0.6f);
            player.LevelUpHealthMultiplier *= 0.6f;

            player.MoveSpeed.MulValue(0.8f);
            player.DamageBoost.MulValue(0.75f);

            // The Free category's regeneration is multiplied by 1.5, while each of the three mana
            // categories gets 0.5 added through IncValue.
            player.ManaRegenerationMultiplier(WeaponCategories.Free).MulValue(1.5f);
            player.ManaRegenerationMultiplier(WeaponCategories.Mana1).IncValue(0.5f);
            player.ManaRegenerationMultiplier(WeaponCategories.Mana2).IncValue(0.5f);
            player.ManaRegenerationMultiplier(WeaponCategories.Mana3).IncValue(0.5f);

            // All four categories, Free included, get the same 0.6 added to their fire rate
            // factor.
            player.GetFireRateFactor(WeaponCategories.Free).IncValue(0.6f);
            player.GetFireRateFactor(WeaponCategories.Mana1).IncValue(0.6f);
            player.GetFireRateFactor(WeaponCategories.Mana2).IncValue(0.6f);
            player.GetFireRateFactor(WeaponCategories.Mana3).IncValue(0.6f);
        }
    }
}
