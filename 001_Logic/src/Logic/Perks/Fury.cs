/*
 * Spawns a copy of the "Perks/Fury" resource under the player, at the local origin with identity
 * rotation, named "Fury".
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This power attaches the fury effect to the player.
    /// </summary>
    public class Fury : Perk
    {
        public Fury()
        {
        }

        public static readonly string PerkId = "PerkFury";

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
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Returns before the player lookup when loading, so only a fresh activation spawns the
            // effect.
            if (isLoading)
            {
                return;
            }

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

            var prototype = Resources.Load<GameObject>("Perks/Fury");
            var spawn = Object.Instantiate(prototype) as GameObject;
            spawn.transform.parent = player.transform;
            spawn.transform.localPosition = Vector3.zero;
            spawn.transform.localRotation = Quaternion.identity;
            // Unity names instantiated copies with a "(Clone)" suffix; renaming gives the child a
            // plain "Fury" name. Each fresh call adds a new child, because nothing checks for one
            // that is already present.
            spawn.name = "Fury";
        }
    }
}
