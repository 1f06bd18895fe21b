/*
 * Spawns a copy of the "Perks/ExpShield" resource as a child of the player, placed at the player's
 * origin with no rotation and named "ExpShield".
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk attaches the experience shield effect to the player.
    /// </summary>
    internal class ExpShield : Perk
    {
        /// <summary>
        /// Const id, usable as a compile-time constant. The class is internal, so only its own
        /// assembly can reference it.
        /// </summary>
        public const string PerkId = "PerkExpShield";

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

            // There is no lookup for an existing child and no isLoading check, so each call, load
            // passes included, adds another instance.
            var prototype = Resources.Load<GameObject>("Perks/ExpShield");
            var spawn = Object.Instantiate(prototype) as GameObject;
            spawn.transform.parent = player.transform;
            spawn.transform.localPosition = Vector3.zero;
            spawn.transform.localRotation = Quaternion.identity;
            spawn.name = "ExpShield";
        }
    }
}
