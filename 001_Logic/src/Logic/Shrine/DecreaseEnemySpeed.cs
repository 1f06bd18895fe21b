/*
 * Slows enemies by scaling the enemy speed factor by 0.9. It is passive, so it runs on load as
 * well.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class DecreaseEnemySpeed : ShrineEffect {

		public static readonly string EffectId = "ShrineDecreaseEnemySpeed";

		public override string Id
		{
			get
			{
				return DecreaseEnemySpeed.EffectId;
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
			// MulValue compounds, so two applications give 0.9 × 0.9 = 0.81.
			StageScript.Instance.PlayerLogic.EnemySpeedFactor.MulValue(0.9f);
		}
	}
}
