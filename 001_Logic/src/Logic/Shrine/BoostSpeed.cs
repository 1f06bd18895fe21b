/*
 * A passive shrine effect that permanently raises the player's move speed by 15 percent.
 */
using UnityEngine;

namespace Logic.Shrine
{
    class BoostSpeed : ShrineEffect
    {
        public static readonly string EffectId = "ShrineBoostSpeed";

        public override string Id { get { return EffectId; } }

        public override ShrineEffectCategories ShrineCategory { get { return ShrineEffectCategories.Good; } }

        public override bool IsPassive { get { return true; } }

        public override void ApplyEffect(bool isLoading)
        {
            // Runs on loading too, because isLoading is not checked, so the boost is reapplied.
            // For example, a move speed of 10 becomes 11.5.
            StageScript.Instance.PlayerLogic.MoveSpeed.MulValue(1.15f);
        }
    }
}
