/*
 * Keeps an accumulative passive in a child of the player named MagicMissile, which holds a
 * ShootOnPlayerPick component. ApplyPerk reuses that child when it exists and otherwise builds it
 * from the Perks/MagicMissile resource, then sets the component's chance from the level.
 */
using System;
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    class MagicMissile: Perk
    {
        public const string PerkId = "PerkMagicMissile";

        public MagicMissile() 
        {
        }

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.Accumulative; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Does nothing if no object is named Player or that object lacks a PlayerLogicScript.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Check if the power exists
            Transform powerObject = playerLogic.transform.FindChild("MagicMissile");
            // Looking the child up first means a new level only retunes the existing component
            // instead of adding a second one.
            if (powerObject == null)
            {
                // Create the power object
                GameObject prefab = Resources.Load<GameObject>("Perks/MagicMissile");
                GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
                instance.transform.parent = playerLogic.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.identity;
                // This name must match the FindChild lookup above, or later applications would not
                // find the child and would add another.
                instance.name = "MagicMissile";
                powerObject = instance.transform;
            }

            // Set power parameters
            ShootOnPlayerPick shoot = powerObject.GetComponent<ShootOnPlayerPick>();
            // The chance grows linearly and is not clamped here: level 1 gives 0.2, level 3 gives
            // 0.6 and level 5 gives 1.0.
            shoot.Chance = 0.2f * level;
        }
    }
}
