/*
 * Accumulative passive perk that attaches a WreckingBall child to the player, instantiating the
 * Perks/WreckingBall resource prefab the first time, and sets its IncreaseHealthWhenBreakingThings
 * amount to the perk level. Later applications reuse the existing child found by name, so the
 * amount is overwritten with the new level rather than summed, e.g. level 3 gives 3.
 */
using System;
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class WreckingBall : Perk
    {
        public static readonly string PerkId = "PerkWreckingBall";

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
            GameObject go = GameObject.Find("Player");
            if (go == null)
                return;

            PlayerLogicScript playerLogic = go.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            // The child is looked up by the name assigned below, so the two names must match or a
            // new instance would be created on every application.
            Transform t = playerLogic.transform.FindChild("WreckingBall");
            if (t == null)
            {
                GameObject skillPrefab = Resources.Load<GameObject>("Perks/WreckingBall");
                GameObject skillGO = UnityEngine.Object.Instantiate(skillPrefab) as GameObject;
                skillGO.transform.parent = playerLogic.transform;
                skillGO.transform.localPosition = Vector3.zero;
                skillGO.transform.localRotation = Quaternion.identity;
                skillGO.name = "WreckingBall";
                t = skillGO.transform;
            }

            IncreaseHealthWhenBreakingThings ihwbt = t.GetComponent<IncreaseHealthWhenBreakingThings>();
            ihwbt.Amount = 1 * level;
        }
    }
}
