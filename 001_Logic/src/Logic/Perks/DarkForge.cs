/*
 * For each mana weapon category in which the player holds a weapon, multiplies that category's
 * damage boost by 1.5 and removes the weapon. Categories without a weapon are left alone. The work
 * needs both PlayerLogicScript and PlayerMoveScript on the "Player" object, and it runs only when
 * isLoading is false.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk transforms a weapon you carry in each category into a permanent 50% power increase but removes the weapon.
    /// </summary>
    public class DarkForge : Perk
    {
        public static readonly string PerkId = "PerkDarkForge";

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

            if (!isLoading)
            {
                // Apply permanent damage boost
                for (var category = WeaponCategories.Mana1; category <= WeaponCategories.Mana3; ++category)
                {
                    // The loop steps the enum from Mana1 to Mana3 with ++, so it relies on those
                    // three values being consecutive. Example: weapons in Mana1 and Mana3 give
                    // each of those categories a ×1.5 boost and leave Mana2 as it was.
                    if (movement.HasWeapon(category))
                    {
                        player.CategoryDamageBoost(category).MulValue(1.5f);
                        movement.RemoveWeapon(category);
                    }
                }
            }
        }
    }
}
