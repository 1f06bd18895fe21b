/*
 * One-shot passive that attaches a new copy of the Perks/MagicPulse resource as a child of the
 * player object.
 */
using System;
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    class MagicPulse : Perk
    {
        public const string PerkId = "PerkMagicPulse";

        public MagicPulse()
        {
        }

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
            // Returns without effect if the Player object or its PlayerLogicScript is absent.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Create the pulse object
            GameObject prefab = Resources.Load<GameObject>("Perks/MagicPulse");
            // No existing child is checked, so every call adds another MagicPulse instance.
            GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Parenting with zero local position and identity rotation keeps the instance centered
            // on the player and moving with it.
            instance.transform.parent = playerLogic.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.name = "MagicPulse";
        }
    }
}
