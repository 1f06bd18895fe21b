/*
 * Swaps the category of one weapon the player currently holds for a different category. It finds
 * the Player object and its logic and move components, and returns quietly if any is missing. It
 * then collects the weapons held in categories 1 to 3, picks one at random and switches it to a
 * randomly chosen other category. The effect is skipped while loading.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

namespace Logic.Shrine
{
    class ChangeWeaponTypes : ShrineEffect
    {
        public static readonly string EffectId = "ShrineChangeWeaponTypes";

        public override string Id { get { return EffectId; } }

        public override ShrineEffectCategories ShrineCategory { get { return ShrineEffectCategories.Mixed; } }

        public override bool IsPassive { get { return true; } }

        public override void ApplyEffect(bool isLoading)
        {
            if (isLoading) return;

            GameObject goPlayer = GameObject.Find("Player");

            if (goPlayer == null) return;

            PlayerLogicScript playerLogic = goPlayer.GetComponent<PlayerLogicScript>();

            if (playerLogic == null) return;

            PlayerMoveScript playerMove = goPlayer.GetComponent<PlayerMoveScript>();
            if (playerMove == null) return;

            List<WeaponScript> availableWeapons = new List<WeaponScript>(3);

            // Categories 1, 2 and 3 are probed by casting the loop index to WeaponCategories, so
            // this relies on those enum values.
            for (int i = 1; i <= 3; i++)
            {
                if (playerMove.HasWeapon((WeaponCategories)i))
                {
                    availableWeapons.Add(playerMove.GetWeapon((WeaponCategories)i));
                }
            }

            // Without this return, PickOne would be given an empty list.
            if (availableWeapons.Count == 0) return;

            WeaponScript wsToRemove = GameMath.PickOne(availableWeapons);

            WeaponCategories cat = (WeaponCategories)GameMath.Random.Next(1, 3);

            // Bumping the rolled category by one keeps the target different from the weapon's
            // current category. For example, removing a category-1 weapon with a roll of 1 gives
            // category 2.
            if (cat == wsToRemove.weaponCategory) cat = (WeaponCategories)(((int)cat) + 1);

            playerMove.SwitchWeaponCategory(wsToRemove.weaponCategory, cat, true);
        }
    }
}
