/*
 * Arms the player's death save through EnableDeathSave when isLoading is false. A missing player
 * object or PlayerLogicScript ends the call early.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk grants a save against dying.
    /// </summary>
    public class DeathPact : Perk
    {
        public DeathPact()
        {
        }

        public const float DeathPactInvencibilityTime = 5f;

        public override string Id
        {
            get { return "PerkDeathPact"; }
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

            // Only a call with isLoading false arms the save; a load pass returns after the
            // lookups without calling EnableDeathSave.
            if (!isLoading)
            {
                player.EnableDeathSave();
            }
        }
    }
}
