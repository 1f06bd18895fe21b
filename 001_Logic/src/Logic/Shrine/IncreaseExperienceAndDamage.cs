/*
 * Raises pickup experience by half and lowers armor effectiveness by a fifth. It is passive, so it
 * also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseExperienceAndDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseExperienceAndDamage";

		public override string Id
		{
			get
			{
				return IncreaseExperienceAndDamage.EffectId;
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
			StageScript.Instance.PlayerLogic.PickupExpMultiplier.MulValue(1.5f);
			// Armor effectiveness of 1.0 becomes 0.8; no damage factor is touched.
			StageScript.Instance.PlayerLogic.ArmorEffectiveness.MulValue(0.8f);
		}
	}
}
