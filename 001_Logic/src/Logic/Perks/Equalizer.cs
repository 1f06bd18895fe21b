/*
 * Turns on the player's ammo-equalizing flag and scales the pickup mana multiplier by 0.333. Both
 * steps run on every call, loading or not.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk picks up mana from all elements equally.
    /// </summary>
    public class Equalizer : Perk
    {
        /// <summary>
        /// Static id string that can be read without an instance.
        /// </summary>
        public static readonly string PerkId = "PerkEqualizer";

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

            player.SetEqualizeAmmo(true);
            // Each call multiplies again, so two calls leave the multiplier at about 0.111 of its
            // earlier value.
            player.PickupManaMultiplier.MulValue(0.333f);
        }
    }
}
