/*
 * Doubles enemy drops and halves the pickup disappear time factor. It is a Mixed, non-passive
 * shrine effect that does nothing when loading.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatDropsVolatile : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatDropsVolatile";

		public override string Id
		{
			get
			{
				return CombatDropsVolatile.EffectId;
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
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// Both buffs are added together after the isLoading check, so neither is ever applied
			// alone. A drop factor of 1.0 becomes 2.0.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropAmountFactor, new BuffFloat(BuffTypes.Multiplicative, 2f));
			// Halves the disappear time factor, for example from 1.0 to 0.5.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.PickupDisappearTimeFactor, new BuffFloat(BuffTypes.Multiplicative, 0.5f));
		}

	}
}
