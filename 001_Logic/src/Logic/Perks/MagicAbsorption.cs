/*
 * Removes every weapon the player holds in the Mana1 to Mana3 categories and levels the player up
 * once per weapon removed. It needs PlayerLogicScript and PlayerMoveScript on the "Player" object,
 * and it acts only when isLoading is false.
 */
using UnityEngine;

namespace Logic.Perks
{
    /// <summary>
    /// This perk removes your mana weapons, and for every weapon lost, you level up.
    /// </summary>
    public class MagicAbsorption : Perk
    {
        public MagicAbsorption()
        {
        }

        public static readonly string PerkId = "PerkMagicAbsorption";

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

            if (!isLoading)
            {
                // Weapons are counted and removed first, and the level-ups run afterwards, so no
                // LevelUp call happens while the loop is still removing weapons.
                var levelsGained = 0;
                // Stepping the enum with ++ relies on Mana1, Mana2 and Mana3 being consecutive
                // values.
                for (var category = WeaponCategories.Mana1; category <= WeaponCategories.Mana3; ++category)
                {
                    if (movement.HasWeapon(category))
                    {
                        ++levelsGained;
                        movement.RemoveWeapon(category);
                    }
                }

                // Example: holding Mana1 and Mana3 weapons gives two LevelUp calls; holding none
                // gives zero.
                for (var i = 0; i < levelsGained; ++i)
                {
                    player.LevelUp();
                }
            }
        }
    }
}
