/*
 * Raises Mana1 mana usage by 15%. It is a passive Bad shrine effect that is also applied on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseSpellManaUsage : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseManaUsageSpell";

		public override string Id
		{
			get
			{
				return IncreaseSpellManaUsage.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Bad;
			}
		}


		public override bool IsPassive
		{
			get
			{
				return true;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			// Only Mana1 changes, and it compounds: 1.15, then 1.3225.
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(1.15f);
		}
	}
}
