/*
 * Passive Bad shrine effect that scales experience from pickups to 90 percent, so a 50-point
 * pickup gives 45.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceDropExperience : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceDropExperience";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Bad; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Applied on every call, load included.
            StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(0.9f);
        }
    }
}
