/*
 * Raises fire rate by 15% for all four weapon categories, Free and Mana1 to Mana3. It is passive,
 * so it also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseAttackRate : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseAttackRate";

		public override string Id
		{
			get
			{
				return IncreaseAttackRate.EffectId;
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
				return true;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			// Each MulValue compounds: a factor of 1.0 becomes 1.15, and a second application
			// gives 1.3225.
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2).MulValue(1.15f);
			StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3).MulValue(1.15f);
		}

	}
}
