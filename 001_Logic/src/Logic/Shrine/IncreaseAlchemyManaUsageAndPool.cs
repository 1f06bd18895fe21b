/*
 * Scales Mana3 usage by 1.5 on every call and doubles the Mana3 pool maximum only on a fresh
 * application.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseAlchemyManaUsageAndPool : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseManaUsageAndPoolAlchemy";

		public override string Id
		{
			get
			{
				return IncreaseAlchemyManaUsageAndPool.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Mixed;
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
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(1.5f);
			// The max doubling is skipped on load, while the usage factor above is still
			// multiplied. For example, a max of 50 becomes 100.
			if (!isLoading)
				StageScript.Instance.PlayerLogic.Mana3.MaxValue *= 2;
		}

	}
}
