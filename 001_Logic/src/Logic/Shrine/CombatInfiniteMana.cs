/*
 * Sets mana usage for the three mana weapon categories to zero through wave buffs. It is a Good,
 * non-passive shrine effect that is skipped during loading.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatInfiniteMana : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatInfiniteMana";

		public override string Id
		{
			get
			{
				return CombatInfiniteMana.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Good;
			}
		}

		public override bool IsPassive
		{
			get
			{
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// SetValue with 0 sets each factor to 0 instead of scaling it, so a usage factor of
			// 1.25 also ends at 0. The Free category is left out.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.SetValue, 0f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.SetValue, 0f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.SetValue, 0f));
		}
	}
}
