/*
 * Passive Mixed shrine effect that raises the Mana1 category's mana usage factor by 15 percent and
 * doubles the Mana1 pool, for example 100 max becoming 200.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class IncreaseSpellManaUsageAndPool : ShrineEffect
    {
        public static readonly string EffectId = "ShrineIncreaseManaUsageAndPoolSpell";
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
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(1.15f);
			// The factor runs on every call, but the pool doubles only outside loading, so a
			// reload does not double it again.
			if (!isLoading)
				StageScript.Instance.PlayerLogic.Mana1.MaxValue *= 2;
        }
    }
}
