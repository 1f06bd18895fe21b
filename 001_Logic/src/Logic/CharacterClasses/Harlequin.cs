/*
 * Defines a class unlocked after 10 opened treasures. Applying it equips a class wand and grants
 * four starting perks. It lowers the health cap to 50, raises the numbered mana caps to 75, and
 * reduces pickup experience and both level-up multipliers.
 */
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Harlequin : CharacterClass
    {
        public static readonly string ClassId = "ClassHarlequin";
        public override string Id
        {
            get { return ClassId; }
        }

        public Harlequin(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetTreasuresOpened() >= 10;
        }

        public override string GetUnlockProgressText()
        {
            // The opened count is shown as it is against 10; it is not capped once the threshold
            // is passed.
            return string.Format(Localization.Get("ClassHarlequinUnlockText"),
                GameStats.GetTreasuresOpened(),
                10);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandHarlequin"], false);

            player.PlayerPerks.SetInitialPerk(Trickster.PerkId, 1);
            player.PlayerPerks.SetInitialPerk(Curiosity.PerkId, 1);
            player.PlayerPerks.SetInitialPerk(Scavenger.PerkId, 5);
            player.PlayerPerks.SetInitialPerk(Haste.PerkId, 5);

            player.Health.MaxValue = 50;
            player.Mana1.MaxValue = 75;
            player.Mana2.MaxValue = 75;
            player.Mana3.MaxValue = 75;

            player.PickupExpMultiplier.SetValue(0.6f);
            player.LevelUpHealthMultiplier = 0.5f;
            player.LevelUpManaMultiplier = 0.75f;

            // All four weapon categories, Free included, get the same 0.8 fire-rate factor.
            player.SetFireRateFactor(WeaponCategories.Free, 0.8f);
            player.SetFireRateFactor(WeaponCategories.Mana1, 0.8f);
            player.SetFireRateFactor(WeaponCategories.Mana2, 0.8f);
            player.SetFireRateFactor(WeaponCategories.Mana3, 0.8f);
        }
    }
}
