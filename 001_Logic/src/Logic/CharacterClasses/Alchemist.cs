/*
 * Defines a class unlocked by 35000 lifetime damage dealt with Mana3-category weapons. Applying it
 * equips a class wand and a random Mana3 weapon, and grants two starting perks at level 3. It sets
 * all three numbered mana caps to 60, and lowers speed, the free-mana cap, free-mana regeneration
 * and pickup experience.
 */
using Logic.Perks;

namespace Logic.CharacterClasses
{
    class Alchemist : CharacterClass
    {
        public static readonly string ClassId = "ClassAlchemist";
        public override string Id
        {
            get { return ClassId; }
        }

        public Alchemist(int index)
            : base(index)
        {
        }

        public override bool CheckUnlock()
        {
            return GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana3) >= 35000.0f;
        }

        public override string GetUnlockProgressText()
        {
            return string.Format(Localization.Get("ClassAlchemistUnlockText"),
                UnityEngine.Mathf.RoundToInt(GameStats.GetWeaponCategoryDamage(WeaponCategories.Mana3)),
                35000);
        }

        public override void ApplyClass(PlayerLogicScript player)
        {
            // Two weapons are equipped in order: first the fixed class wand, then a Mana3 pick
            // drawn from the stage's shared random.
            player.EquipWeapon(WeaponDefinitionManager.Weapons["WandAlchemist"], false);
            player.EquipWeapon(WeaponDefinitionManager.GetWeapon(WeaponCategories.Mana3, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, StageScript.Instance.Random), false);

            player.PlayerPerks.SetInitialPerk(AlchemyAffinity.PerkId, 3);
            player.PlayerPerks.SetInitialPerk(AlchemyMastery.PerkId, 3);

            player.Mana1.MaxValue = 60;
            player.Mana2.MaxValue = 60;
            player.Mana3.MaxValue = 60;

            player.MulSpeed(0.8f);
            player.ManaFree.MaxValue = 30;
            player.ManaFreeRegenerationMultiplier.SetValue(0.6f);
            player.PickupExpMultiplier.SetValue(0.8f);
        }
    }
}
