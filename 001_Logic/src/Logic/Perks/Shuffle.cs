/*
 * Reusable active perk that replaces the player's mana weapons with newly drawn ones. It removes
 * every weapon held in Mana1 to Mana3, asks GameMath.Random.Pick for as many categories as weapons
 * were removed, then equips a new weapon for each category in the list with a 10 percent fire rate
 * boost. It needs both PlayerLogicScript and PlayerMoveScript on the Player object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    public class Shuffle : Perk
    {
        public Shuffle()
        {
        }

        public override string Id
        {
            get { return "PerkShuffle"; }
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
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;
            PlayerMoveScript playerMove = player.GetComponent<PlayerMoveScript>();
            if (playerMove == null)
                return;

            int weaponCount = 0;
            // When loading, the method stops before removing or equipping anything.
            if (isLoading)
                return;

            // The loop steps the enum from Mana1 to Mana3, so it relies on Mana2 lying between
            // them in value.
            for (WeaponCategories cat = WeaponCategories.Mana1; cat <= WeaponCategories.Mana3; ++cat)
            {
                if (playerMove.HasWeapon(cat))
                {
                    weaponCount++;
                    playerMove.RemoveWeapon(cat);
                }
            }

            List<WeaponCategories> weaponCategories = new List<WeaponCategories>(3);
            weaponCategories.Add(WeaponCategories.Mana1);
            weaponCategories.Add(WeaponCategories.Mana2);
            weaponCategories.Add(WeaponCategories.Mana3);
            // Select new weapons
            GameMath.Random.Pick(weaponCategories, weaponCount);

            foreach (WeaponCategories cat in weaponCategories)
            {
                WeaponScript newWeapon = playerLogic.EquipWeapon(WeaponDefinitionManager.GetWeapon(cat, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, GameMath.Random), false);
                // Both fire rates of each new weapon are scaled by 1.1, so 2.0 becomes 2.2.
                newWeapon.FireRate *= 1.1f;
                newWeapon.AlternateFireRate *= 1.1f;
            }
        }
    }
}
