/*
 * Defines a class unlocked by 25000 lifetime damage dealt with Mana1-category weapons. Applying it
 * equips a class wand and a random Mana1 weapon and grants three starting perks. It sets the Mana1
 * cap to 150 and the Mana2 and Mana3 caps to 75, and lowers the health cap to 60 and pickup
 * experience to 0.8.
 */
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Librarian : CharacterClass
    {
        public static readonly string ClassId = "ClassLibrarian";
        public override string Id
        {
            get { return ClassId; }
        }

        public Librarian(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana1) >= 25000.0f;
        }

        public override string GetUnlockProgressText()
        {
            // The damage stat is a float, so it is rounded for display before being formatted
            // against the 25000 target.
            return string.Format(Localization.Get("ClassLibrarianUnlockText"),
                UnityEngine.Mathf.RoundToInt(GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana1)),
                25000);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandLibrarian"], false);
            player.EquipWeapon(WeaponDefinitionManager.GetWeapon(WeaponCategories.Mana1, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, StageScript.Instance.Random), false);

            player.PlayerPerks.SetInitialPerk(SpellMastery.PerkId, 5);
            player.PlayerPerks.SetInitialPerk(SpellProficiency.PerkId, 2);

            player.PlayerPerks.SetInitialPerk(Bookworm.PerkId, 1);

            player.Mana1.MaxValue = 150;
            player.Mana2.MaxValue = 75;
            player.Mana3.MaxValue = 75;

            player.Health.MaxValue = 60;
            player.PickupExpMultiplier.SetValue(0.8f);
        }
    }
}
