/*
 * Equips one weapon chosen for the Mana1 category, but only when isLoading is false. The weapon
 * comes from WeaponDefinitionManager.GetWeapon, which is passed the unlock manager, the stage's
 * IgnoreUnlockManager flag, its spawned-weapons collection and its random source. The weapon is
 * then handed to EquipWeapon with true.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk gives a first mana category weapon immediately.
    /// </summary>
    public class InnerWisdom : Perk
    {
        public InnerWisdom()
        {
        }

        public override string Id
        {
            get { return "PerkInnerWisdom"; }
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

            // This check sits after the lookups, so a load pass finds the player and returns
            // without equipping. Each fresh call equips another weapon.
            if (isLoading)
            {
                return;
            }

            // Get a weapon
            player.EquipWeapon(WeaponDefinitionManager.GetWeapon(
                WeaponCategories.Mana1,
                UnlockManager.Instance,
                StageScript.Instance.IgnoreUnlockManager,
                StageScript.Instance.SpawnedWeapons,
                StageScript.Instance.Random), true);
        }
    }
}
