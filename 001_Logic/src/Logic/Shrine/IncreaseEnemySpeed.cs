/*
 * Speeds enemies up by scaling the enemy speed factor by 1.1. It is passive, so it also runs on
 * load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseEnemySpeed : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseEnemySpeed";

		public override string Id
		{
			get
			{
				return IncreaseEnemySpeed.EffectId;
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
			// Combined with DecreaseEnemySpeed the factor is 1.1 × 0.9 = 0.99, not back to 1.0.
			StageScript.Instance.PlayerLogic.EnemySpeedFactor.MulValue(1.1f);
		}

	}
}
