/*
 * Passive Good shrine effect that cuts the Mana3 category's mana usage factor to 85 percent, e.g.
 * a cost of 20 becoming 17.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceAlchemyManaUsage : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceManaUsageAlchemy";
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
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Runs on load too, with no isLoading check.
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(0.85f);
        }
    }
}
