/*
 * Defines a class unlocked by 120 recorded Orc deaths. Applying it equips a class wand and scales
 * speed by 0.75. It sets the health cap and current health to 160, LevelUpHealthMultiplier and
 * PickupHealthMultiplier to 1.6, and the numbered mana caps to 60. It also adds 2 to
 * ManaRegenerationFromDamage, grants two perks by string id, and sets a -0.2 mana regeneration
 * multiplier for each numbered category.
 */
namespace Logic.CharacterClasses
{
    class Battlemage : CharacterClass
    {
        public static readonly string ClassId = "ClassBattlemage";
        public override string Id
        {
            get { return ClassId; }
        }

        public Battlemage(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetEnemyDeaths("Orc") >= 120;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassBattlemageUnlockText"),
                GameStats.GetEnemyDeaths("Orc"),
                120);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandBattlemage"], false);

            player.MulSpeed(0.75f);

            player.LevelUpHealthMultiplier = 1.6f;
            player.Health.MaxValue = 160;
            // Current health is set right after the cap, so the player starts full at 160.
            player.Health.Value = 160.0f;
            player.PickupHealthMultiplier.SetValue(1.6f);

            player.Mana1.MaxValue = 60;
            player.Mana2.MaxValue = 60;
            player.Mana3.MaxValue = 60;

            player.ManaRegenerationFromDamage.IncValue(2.0f);

            // These perks are named by literal id strings rather than a PerkId constant, so a
            // renamed perk id would not be caught at compile time.
            player.PlayerPerks.SetInitialPerk("PerkSacrifice", 5);
            player.PlayerPerks.SetInitialPerk("PerkWarlock", 1);

            // All three numbered categories get the same -0.2 value; free-mana regeneration is not
            // touched here.
            player.ManaRegenerationMultiplier(WeaponCategories.Mana1).SetValue(-0.2f);
            player.ManaRegenerationMultiplier(WeaponCategories.Mana2).SetValue(-0.2f);
            player.ManaRegenerationMultiplier(WeaponCategories.Mana3).SetValue(-0.2f);
        }
    }
}
