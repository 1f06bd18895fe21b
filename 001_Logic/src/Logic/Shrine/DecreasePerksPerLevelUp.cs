/*
 * Halves level-up perks and raises the three level-up multipliers by half. It is passive, so it
 * also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class DecreasePerksPerLevelUp : ShrineEffect {

		public static readonly string EffectId = "ShrineDecreasePerksPerLevelUp";

		public override string Id
		{
			get
			{
				return DecreasePerksPerLevelUp.EffectId;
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
			// Order with IncreasePerksPerLevelUp matters. Starting from 2 perks, the result is 1.5
			// if that effect ran first, and 2 if it runs after this one.
			StageScript.Instance.PlayerLogic.LevelUpPerks *= 0.5f;
			// A multiplier of 1.0 becomes 1.5, but a 0 left by IncreasePerksPerLevelUp stays 0.
			StageScript.Instance.PlayerLogic.LevelUpFreeManaMultiplier *= 1.5f;
			StageScript.Instance.PlayerLogic.LevelUpHealthMultiplier *= 1.5f;
			StageScript.Instance.PlayerLogic.LevelUpManaMultiplier *= 1.5f;
		}

	}
}
