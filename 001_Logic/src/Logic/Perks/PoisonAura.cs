/*
 * One-shot passive that attaches a fresh instance of the Perks/PoisonAura resource beneath the
 * player object.
 */
using System;
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    class PoisonAura : Perk
    {
        public const string PerkId = "PerkPoisonAura";

        public PoisonAura() 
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
            // Returns without creating anything when Player or its PlayerLogicScript is missing.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Create the aura object
            GameObject prefab = Resources.Load<GameObject>("Perks/PoisonAura");
            // Unlike MagicMissile, which looks up its child first, this creates a new object on
            // every call, so two applications leave two auras.
            GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
            // Zero local position and identity rotation center the aura on the player, so it moves
            // with the player.
            instance.transform.parent = playerLogic.transform;
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            instance.name = "PoisonAura";
        }
    }
}
