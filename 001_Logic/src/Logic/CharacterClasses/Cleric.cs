/*
 * Defines a class unlocked by 200 recorded Imp deaths. Applying it equips a class wand and grants
 * four starting perks, two named by PerkId constants and two by literal id strings. It also sets
 * EnemySpeedFactor's base to 1.25.
 */
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Cleric : CharacterClass
    {
        public static readonly string ClassId = "ClassCleric";
        public override string Id
        {
            get { return ClassId; }
        }

        public Cleric(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetEnemyDeaths("Imp") >= 200;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassClericUnlockText"),
                GameStats.GetEnemyDeaths("Imp"),
                200);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandCleric"], false);

            player.PlayerPerks.SetInitialPerk(Hero.PerkId, 1);
            player.PlayerPerks.SetInitialPerk("PerkHealer", 1);
            player.PlayerPerks.SetInitialPerk(Oracle.PerkId, 1);
            player.PlayerPerks.SetInitialPerk("PerkDruid", 5);

            player.EnemySpeedFactor.SetValue(1.25f);
        }
    }
}
