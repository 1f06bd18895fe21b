/*
 * Trades damage for fire rate on all four weapon categories: fire rate factors are scaled by 1.15
 * and damage boosts by 0.85. It is passive, so both scalings also run on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseAttackRateReduceDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseAttackRateReduceDamage";

		public override string Id
		{
			get
			{
				return IncreaseAttackRateReduceDamage.EffectId;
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
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3).MulValue(1.15f);
			// For each category, the fire rate factor times the damage factor is 1.15 × 0.85 =
			// 0.9775 per application, just under the starting 1.0.
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free).MulValue(0.85f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1).MulValue(0.85f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2).MulValue(0.85f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3).MulValue(0.85f);
		}
	}
}
