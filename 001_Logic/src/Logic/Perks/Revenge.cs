/*
 * Accumulative passive kept in a child of the player named Revenge, whose ShootOnPlayerHurt
 * component receives a chance that scales with level. The child is built from the Perks/Revenge
 * resource only the first time; later applications find it and just update the chance.
 */
using System;
using UnityEngine;
using Logic;
using Lorrevia.Utils;

namespace Logic.Perks
{
    class Revenge : Perk
    {
        public const string PerkId = "PerkRevenge";

        public Revenge() 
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
            // Quits silently if there is no Player object or it has no PlayerLogicScript.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // Check if the power exists
            Transform powerObject = playerLogic.transform.FindChild("Revenge");
            if (powerObject == null)
            {
                // Create the power object
                GameObject prefab = Resources.Load<GameObject>("Perks/Revenge");
                GameObject instance = UnityEngine.Object.Instantiate(prefab) as GameObject;
                instance.transform.parent = playerLogic.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.localRotation = Quaternion.identity;
                // The name has to equal the FindChild lookup, so the next level reuses this object
                // rather than spawning another.
                instance.name = "Revenge";
                powerObject = instance.transform;
            }

            // Set power parameters
            ShootOnPlayerHurt shoot = powerObject.GetComponent<ShootOnPlayerHurt>();
            // The chance is 0.2 per level with no clamp in this method: level 2 gives 0.4 and
            // level 4 gives 0.8.
            shoot.Chance = 0.2f * level;
        }
    }
}
