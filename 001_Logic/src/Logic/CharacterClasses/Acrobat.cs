/*
 * Defines a class unlocked by 15000 lifetime damage dealt with Mana2-category weapons. Applying it
 * equips a class wand plus a random Mana2 weapon and sets three starting perks. It also caps free
 * mana at 30 and Mana1 and Mana3 at 50, and gives those three categories a 0.7 fire-rate factor.
 */
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Acrobat : CharacterClass
    {
        public static readonly string ClassId = "ClassAcrobat";
        public override string Id
        {
            get { return ClassId; }
        }

        public Acrobat(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            // Checks the cumulative damage stat; the progress text shows the same stat, rounded,
            // against the same 15000.
            return GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana2) >= 15000.0f;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassAcrobatUnlockText"),
                UnityEngine.Mathf.RoundToInt(GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana2)),
                15000);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandAcrobat"], false);
            // GetWeapon receives the unlock manager, the stage's ignore flag, its spawned-weapon
            // list and its shared random, so this pick draws from the stage generator.
            player.EquipWeapon(WeaponDefinitionManager.GetWeapon(WeaponCategories.Mana2, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, StageScript.Instance.Random), false);

            player.PlayerPerks.SetInitialPerk(StaffMastery.PerkId, 3);
            player.PlayerPerks.SetInitialPerk(StaffProficiency.PerkId, 2);
            player.PlayerPerks.SetInitialPerk(Haste.PerkId, 2);

            // The Mana2 cap and fire rate are left as they were.
            player.ManaFree.MaxValue = 30;
            player.Mana1.MaxValue = 50;
            player.Mana3.MaxValue = 50;

            player.SetFireRateFactor(WeaponCategories.Free, 0.7f);
            player.SetFireRateFactor(WeaponCategories.Mana1, 0.7f);
            player.SetFireRateFactor(WeaponCategories.Mana3, 0.7f);
        }
    }
}
