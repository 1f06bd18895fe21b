/*
 * Raises fire rate by 20% on all four weapon categories and lowers pickup experience by 10%. It is
 * passive, so it also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseAttackRateReduceExperience : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseAttackRateReduceExperience";

		public override string Id
		{
			get
			{
				return IncreaseAttackRateReduceExperience.EffectId;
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
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3).MulValue(1.2f);
			// An experience multiplier of 1.0 becomes 0.9. Combined with IncreaseDropExperience's
			// 1.1, the product is 0.99.
			StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(0.9f);
		}
	}
}
