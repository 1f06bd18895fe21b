/*
 * Ensures the player carries a child object named "Confidence", built from the "Perks/Confidence"
 * resource, and sets its IncreaseHealthWhenPickingPortalKey amounts to 1. The child is looked up
 * by name first and spawned only when missing, so repeated calls reuse it.
 */
namespace Logic.Perks
{
    using UnityEngine;

    /// <summary>
    /// This perk increases the health and mana restored fro Portal Keys.
    /// </summary>
    public class Confidence : Perk
    {
        public static readonly string PerkId = "PerkConfidence";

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

            // Look for existing perk instance
            var perk = player.transform.FindChild("Confidence");
            // FindChild checks only the player's direct children by name; a miss means no instance
            // exists yet.
            if (null == perk)
            {
                // Not found -> spawn it
                var prototype = Resources.Load<GameObject>("Perks/Confidence");
                var spawn = Object.Instantiate(prototype) as GameObject;
                spawn.transform.parent = player.transform;
                spawn.transform.localPosition = Vector3.zero;
                spawn.transform.localRotation = Quaternion.identity;
                // Instantiate names the copy with a "(Clone)" suffix. Renaming it to "Confidence"
                // is what lets the FindChild lookup match it on later calls.
                spawn.name = "Confidence";
                perk = spawn.transform;
            }

            // Apply perk effects
            var logic = perk.GetComponent<IncreaseHealthWhenPickingPortalKey>();
            // These are fixed values, not increments, so applying the perk again leaves both
            // amounts at 1.
            logic.HealthAmount = 1f;
            logic.ManaAmount = 1f;
        }
    }
}
