/*
 * Doubles pickup experience through a wave buff. It is a Good, non-passive shrine effect that is
 * skipped when loading.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class Experience : ShrineEffect {

		public static readonly string EffectId = "ShrineExperience";

		public override string Id
		{
			get
			{
				return Experience.EffectId;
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
			// The buff is added only when isLoading is false. Multiplicative 2 turns a multiplier
			// of 1.0 into 2.0, or 1.1 into 2.2.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.PickupExpMultiplier, new BuffFloat(BuffTypes.Multiplicative, 2f));
		}

	}
}
