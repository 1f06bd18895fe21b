/*
 * Doubles the player's pickup health multiplier through MulValue and lowers maximum health to 80
 * percent, rounded to the nearest integer. Both steps run on every call, including when isLoading
 * is set.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk decreases your max health but health pickups have increased health recovery rate.
    /// </summary>
    public class Curse : Perk
    {
        public override string Id
        {
            get { return "PerkCurse"; }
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

            player.PickupHealthMultiplier.MulValue(2f);
            // Example: a maximum of 100 becomes 80, and 53 becomes RoundToInt(42.4) = 42. The
            // current Health.Value is not touched here.
            player.Health.MaxValue = Mathf.RoundToInt(player.Health.MaxValue * 0.8f);
        }
    }
}
