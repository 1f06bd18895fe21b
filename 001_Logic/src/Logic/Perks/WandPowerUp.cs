/*
 * Passive reusable perk that trades a weapon for wand damage. On a fresh application it drops one
 * randomly chosen held weapon from categories 1 to 3, then doubles the damage boost of the Free
 * weapon category. It looks up the Player object and its logic and move components first, and does
 * nothing if any of them is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class WandPowerUp : Perk
    {
        public static readonly string PerkId = "PerkWandPowerUp";

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Reusable; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject go = GameObject.Find("Player");
            if (go == null)
                return;

            PlayerLogicScript playerLogic = go.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            PlayerMoveScript playerMove = go.GetComponent<PlayerMoveScript>();
            if (playerMove == null)
                return;

            if (!isLoading)
            {   //randomly remove an offensive weapon
                List<WeaponScript> weaps = new List<WeaponScript>(3);
                for (int i = 1; i <= 3; i++ )
                    if (playerMove.HasWeapon((WeaponCategories)i))
                        weaps.Add(playerMove.GetWeapon((WeaponCategories)i));

                // With no weapon held in those categories the method returns here, so the Free
                // damage boost is not applied either.
                if (weaps.Count == 0)
                    return;

                // Each held weapon in categories 1 to 3 has the same chance, e.g. holding two
                // gives each a one-in-two chance of being removed.
                WeaponScript toRemove = GameMath.PickOne(weaps);
                playerMove.RemoveWeapon(toRemove.weaponCategory);
            }

                playerLogic.CategoryDamageBoost(WeaponCategories.Free).MulValue(2.0f);
        }        
    }
}
