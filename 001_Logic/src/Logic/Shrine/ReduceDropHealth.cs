/*
 * Passive Bad shrine effect that scales health from pickups to 90 percent, so a 20-point pickup
 * heals 18.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceDropHealth : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceDropHealth";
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
            StageScript.Instance.PlayerLogic.PickupHealthMultiplier.MulValue(0.9f);
        }
    }
}
