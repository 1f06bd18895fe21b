/*
 * Raises pickup health by 10%. It is a passive Good shrine effect that also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseDropHealth : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseDropHealth";

		public override string Id
		{
			get
			{
				return IncreaseDropHealth.EffectId;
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
			StageScript.Instance.PlayerLogic.PickupHealthMultiplier.MulValue(1.1f);
		}

	}
}
