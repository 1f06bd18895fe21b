/*
 * Raises pickup experience by 10%. It is a passive Good shrine effect that also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseDropExperience : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseDropExperience";

		public override string Id
		{
			get
			{
				return IncreaseDropExperience.EffectId;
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
			// Compounds on each call: 1.0, then 1.1, then 1.21.
			StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(1.1f);
		}

	}
}
