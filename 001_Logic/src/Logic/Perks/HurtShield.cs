/*
 * Spawns a copy of the "Perks/HurtShield" resource as a child of the player at its local origin,
 * with no rotation, named "HurtShield".
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk attaches the hurt shield effect to the player.
    /// </summary>
    internal class HurtShield : Perk
    {
        /// <summary>
        /// Const id, fixed at compile time. The class is internal, so only its own assembly can
        /// name it.
        /// </summary>
        public const string PerkId = "PerkHurtShield";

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

            // Nothing checks for an existing child or for isLoading, so every call, a load pass
            // included, adds one more instance.
            var prototype = Resources.Load<GameObject>("Perks/HurtShield");
            var spawn = Object.Instantiate(prototype) as GameObject;
            spawn.transform.parent = player.transform;
            spawn.transform.localPosition = Vector3.zero;
            spawn.transform.localRotation = Quaternion.identity;
            spawn.name = "HurtShield";
        }
    }
}
