/*
 * Equips one weapon chosen for the Mana2 category when isLoading is false.
 * WeaponDefinitionManager.GetWeapon makes the choice, using the unlock manager, the stage's
 * IgnoreUnlockManager flag, its spawned-weapons collection and its random source.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// Gives a second mana category weapon immediately.
    /// </summary>
    public class Heretic : Perk
    {
        public override string Id
        {
            get { return "PerkHeretic"; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
        }

        public override bool IsPassive
        {
            get { return false; }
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

            // This check comes after the player lookups, so a load pass still finds the player but
            // equips nothing. Each fresh call equips another weapon.
            if (isLoading)
            {
                return;
            }

            // Get a weapon
            player.EquipWeapon(WeaponDefinitionManager.GetWeapon(
                WeaponCategories.Mana2,
                UnlockManager.Instance,
                StageScript.Instance.IgnoreUnlockManager,
                StageScript.Instance.SpawnedWeapons,
                StageScript.Instance.Random), true);
        }
    }
}
