/*
 * Lowers damage for all four weapon categories, Free and Mana1 to Mana3, by the same wave-buff
 * factor. It is Bad and non-passive, so loading adds nothing.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatReduceDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatReduceDamage";

		public override string Id
		{
			get
			{
				return CombatReduceDamage.EffectId;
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
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// Each category gets its own 0.6 buff, so a boost of 1.0 becomes 0.6. If
			// CombatWandDamage's factor of 2 is also on Free and the two are multiplied together,
			// Free ends at 1.2.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
		}

	}
}
