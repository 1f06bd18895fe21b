/*
 * Doubles damage for the Free weapon category alone through a wave buff. It is a Good, non-passive
 * shrine effect that is ignored on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatWandDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatWandDamage";

		public override string Id
		{
			get
			{
				return CombatWandDamage.EffectId;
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
			// Only Free is boosted, from 1.0 to 2.0; Mana1 to Mana3 keep their damage factors.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 2f));
		}

	}
}
