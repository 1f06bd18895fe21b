/*
 * One-shot Good shrine effect that restores half of each maximum to all three mana pools and to
 * health.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class Rest : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRest";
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
            // Skipped on load, so the restore is not granted again.
            if (isLoading)
                return;

            // Each value gains half of its own maximum: health at 30 of 100 goes to 80, and mana
            // at 0 of 60 goes to 30.
            StageScript.Instance.PlayerLogic.Mana1.Value += StageScript.Instance.PlayerLogic.Mana1.MaxValue * 0.5f;
            StageScript.Instance.PlayerLogic.Mana2.Value += StageScript.Instance.PlayerLogic.Mana2.MaxValue * 0.5f;
            StageScript.Instance.PlayerLogic.Mana3.Value += StageScript.Instance.PlayerLogic.Mana3.MaxValue * 0.5f;
            StageScript.Instance.PlayerLogic.Health.Value += StageScript.Instance.PlayerLogic.Health.MaxValue * 0.5f;
        }
    }
}
