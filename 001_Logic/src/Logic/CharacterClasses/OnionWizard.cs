/*
 * Defines a class unlocked by 250 recorded Carrot deaths. Applying it equips WandSeer, whose kills
 * also count toward Novice's unlock, and grants one starting perk at level 3. It sets health and
 * the three numbered mana caps to 50, and both level-up multipliers to 0.75.
 */
namespace Logic.CharacterClasses
{
    class OnionWizard : CharacterClass
    {
        public static readonly string ClassId = "ClassOnionWizard";
        public override string Id
        {
            get { return ClassId; }
        }

        public OnionWizard(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetEnemyDeaths("Carrot") >= 250;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassOnionWizardUnlockText"),
                GameStats.GetEnemyDeaths("Carrot"),
                250);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandSeer"], false);

            player.PlayerPerks.SetInitialPerk(Logic.Perks.Scholar.PerkId, 3);

            player.Health.MaxValue = 50;
            player.Mana1.MaxValue = 50;
            player.Mana2.MaxValue = 50;
            player.Mana3.MaxValue = 50;

            player.LevelUpHealthMultiplier = 0.75f;
            player.LevelUpManaMultiplier = 0.75f;
        }
    }

   

    
}
