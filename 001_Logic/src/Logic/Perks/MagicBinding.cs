using System.Collections.Generic;
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk moves a random mana weapon you carry into the free category, with reduced damage and increased mana usage.
    /// </summary>
    public class MagicBinding : Perk
    {
        public MagicBinding()
        {
        }

        public static readonly string PerkId = "PerkMagicBinding";

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return true; }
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

            var movement = playerObj.GetComponent<PlayerMoveScript>();
            if (null == movement)
            {
                return;
            }

            // The weapon move only happens on a real pick; the penalties below are reapplied on
            // load as well.
            if (!isLoading)
            {
                // Starts with room for three, one slot per mana category.
                var weapons = new List<WeaponScript>(3);
                for (var i = WeaponCategories.Mana1; i <= WeaponCategories.Mana3; ++i)
                {
                    if (movement.HasWeapon(i))
                    {
                        weapons.Add(movement.GetWeapon(i));
                    }
                }

                // With no mana weapon, nothing is moved, but the free-category penalties below
                // still apply, as they do on load.
                if (weapons.Count != 0)
                {
                    var weapon = Lorrevia.Utils.GameMath.PickOne(weapons);
                    // The chosen weapon's category is switched to Free.
                    movement.SwitchWeaponCategory(weapon.weaponCategory, WeaponCategories.Free, false);
                }
            }

            // Half damage and 2.5 times mana usage in the free category, which compound if applied
            // more than once.
            player.CategoryDamageBoost(WeaponCategories.Free).MulValue(0.5f);
            player.CategoryManaUsageFactor(WeaponCategories.Free).MulValue(2.5f);
        }
    }
}
