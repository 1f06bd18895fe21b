/*
 * Adds 0.15 to armor effectiveness. It is a passive Good shrine effect that also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class ExtraArmor : ShrineEffect {

		public static readonly string EffectId = "ShrineExtraArmor";

		public override string Id
		{
			get
			{
				return ExtraArmor.EffectId;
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
			// IncValue adds rather than multiplies: 1.0 becomes 1.15, and a second application
			// gives 1.30.
			StageScript.Instance.PlayerLogic.ArmorEffectiveness.IncValue(0.15f);
		}

	}
}
