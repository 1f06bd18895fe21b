/*
 * Mixed shrine effect that gives one level at once and cuts experience pickups to 80 percent, so a
 * 50-point pickup yields 40.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class LevelUpAndReduceExperience : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLevelUpAndReduceExperience";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Mixed; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(0.8f);

            // The multiplier above runs on each call, while the level is granted only on first use
            // and never again on load.
            if (isLoading)
                return;

            StageScript.Instance.PlayerLogic.LevelUp();
        }
    }
}
