/*
 * Passive Mixed shrine effect pairing a 10 percent higher Mana2 usage factor with a doubled Mana2
 * pool, e.g. 80 max becoming 160.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class IncreaseStaffManaUsageAndPool : ShrineEffect
    {
        public static readonly string EffectId = "ShrineIncreaseManaUsageAndPoolStaff";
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
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(1.1f);
			// Doubling is skipped while loading, so reapplying the effect does not double the pool
			// a second time; the factor above runs in both cases.
			if (!isLoading)
				StageScript.Instance.PlayerLogic.Mana2.MaxValue *= 2;
        }
    }
}
