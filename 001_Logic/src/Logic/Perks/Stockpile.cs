/*
 * Attaches a "Stockpile" child to the player, built once from the Resources prefab
 * "Perks/Stockpile". It then sets that child's DecreaseManaUsageWhenStationary factor from the
 * perk level.
 */
using System;
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Stockpile : Perk
    {
        public static readonly string PerkId = "PerkStockpile";
        public override string Id { get { return PerkId; } }
        public override PerkCategories PerkCategory{get { return PerkCategories.Accumulative; } }

        public override bool IsPassive { get { return true; } }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject player = GameObject.Find("Player");
            if (player == null)
            {
                return;
            }
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
            {
                return;
            }

            // Looks up an existing child first, so repeated applications reuse one instance
            // instead of creating another.
            Transform stockpile = playerLogic.transform.FindChild("Stockpile");
            if (stockpile == null)
            {
                GameObject prefab = Resources.Load<GameObject>("Perks/Stockpile");
                GameObject stockpileInstance = UnityEngine.Object.Instantiate(prefab) as GameObject;
                stockpileInstance.transform.parent = playerLogic.transform;
                stockpileInstance.transform.localPosition = Vector3.zero;
                stockpileInstance.transform.localRotation = Quaternion.identity;
                // Renaming matters because Instantiate names the copy with a "(Clone)" suffix, and
                // the FindChild lookup above needs the exact name "Stockpile".
                stockpileInstance.name = "Stockpile";
                stockpile = stockpileInstance.transform;
            }
            DecreaseManaUsageWhenStationary decScript = stockpile.GetComponent<DecreaseManaUsageWhenStationary>();
            // The factor is overwritten from the level rather than compounded: level 1 gives 0.85,
            // level 2 gives 0.7 and level 3 gives 0.55.
            decScript.Factor = 1f - 0.15f * level;
        }
    }
}
