/*
 * Raises Mana3 mana usage by 10%. It is a passive Bad shrine effect that is also applied on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseAlchemyManaUsage : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseManaUsageAlchemy";

		public override string Id
		{
			get
			{
				return IncreaseAlchemyManaUsage.EffectId;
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
			// Only Mana3 is touched. Each call compounds, so 1.0 becomes 1.1, then 1.21.
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(1.1f);
		}

	}
}
