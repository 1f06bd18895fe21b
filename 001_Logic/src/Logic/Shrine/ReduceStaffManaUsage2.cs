/*
 * Passive Mixed shrine effect that lowers Mana2 usage to 75 percent while raising Mana1 and Mana3
 * usage by 25 percent.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceStaffManaUsage2 : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceManaUsage2Staff";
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
            // A cost of 20 becomes 15 for Mana2 and 25 for the other two categories. All three
            // lines run on load as well.
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(0.75f);
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(1.25f);
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(1.25f);
        }
    }
}
