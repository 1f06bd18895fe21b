/*
 * Defines a class unlocked by 250 recorded Kobold deaths. Applying it equips a class wand and a
 * random amulet and sets five starting perks. It lowers the health cap to 40 and
 * LevelUpHealthMultiplier to 0.4, and SoundBankPrefix selects the Female bank.
 */
using Logic.Amulets;
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Bard : CharacterClass
    {
        public static readonly string ClassId = "ClassBard";
        public override string Id
        {
            get { return ClassId; }
        }

        public Bard(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetEnemyDeaths("Kobold") >= 250;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassBardUnlockText"),
                GameStats.GetEnemyDeaths("Kobold"),
                250);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandBard"], false);
            // The amulet is picked using the stage's spawned-amulet list and shared random, so it
            // draws from the stage generator.
            Amulet amulet = AmuletManager.GetRandomAmulet(UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedAmulets, StageScript.Instance.Random);
            // Passes the amulet's own RequiredEnergy as the energy argument.
            player.EquipAmulet(amulet, amulet.RequiredEnergy, false);

            player.PlayerPerks.SetInitialPerk(SpellProficiency.PerkId, 4);
            player.PlayerPerks.SetInitialPerk(StaffProficiency.PerkId, 4);
            player.PlayerPerks.SetInitialPerk(AlchemyProficiency.PerkId, 4);

            player.PlayerPerks.SetInitialPerk(Persistence.PerkId, 1);

            player.PlayerPerks.SetInitialPerk(Channeling.PerkId, 3);

            player.Health.MaxValue = 40;
            player.LevelUpHealthMultiplier = 0.4f;
        }

        public override string SoundBankPrefix
        {
            get
            {
                return "Female";
            }
        }
    }
}
