/*
 * On a fresh application, draws a random Mana3 weapon from WeaponDefinitionManager and equips it
 * on the player. During loading it returns after the player lookup.
 */
using System;
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Transmutation : Perk
    {
        public override string Id { get { return "PerkTransmutation"; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.Reusable; } }
        public override bool IsPassive { get { return false; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject player = GameObject.Find("Player");
            if (player == null)
            {
                return;
            }
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
            {
                return;
            }
            // Returning on load keeps a reload from handing out another random weapon.
            if (isLoading)
            {
                return;
            }
            // The draw receives the unlock manager, the stage's IgnoreUnlockManager flag, the
            // stage's SpawnedWeapons and the shared random source.
            playerLogic.EquipWeapon(WeaponDefinitionManager.GetWeapon(WeaponCategories.Mana3, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, Lorrevia.Utils.GameMath.Random), true);
        }
    }
}
