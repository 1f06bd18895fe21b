/*
 * Passive Bad shrine effect that multiplies the Mana2 category's mana usage factor by 1.1, so a
 * cost of 20 would become 22.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class IncreaseStaffManaUsage : ShrineEffect
    {
        public static readonly string EffectId = "ShrineIncreaseManaUsageStaff";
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
            // There is no isLoading check, so this runs whenever ApplyEffect is called, loading
            // included.
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(1.1f);
        }
    }
}
