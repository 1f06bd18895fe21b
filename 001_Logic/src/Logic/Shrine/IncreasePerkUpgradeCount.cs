/*
 * Adds one to PerkSelection. It is a passive Good shrine effect.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreasePerkUpgradeCount : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreasePerkUpgradeCount";

		public override string Id
		{
			get
			{
				return IncreasePerkUpgradeCount.EffectId;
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
			// There is no isLoading check, so every call, whether fresh or during load, adds one
			// more.
			StageScript.Instance.PlayerLogic.PerkSelection++;
		}

	}
}
