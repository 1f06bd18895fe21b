/*
 * One-shot Good shrine effect that grants the player one level through PlayerLogic.LevelUp.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class LevelUp : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLevelUp";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Good; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Skipped on load, so restoring a saved run does not hand out another level.
            if (isLoading)
                return;

            StageScript.Instance.PlayerLogic.LevelUp();
        }
    }
}
