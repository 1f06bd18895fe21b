/*
 * Grants one extra perk per level-up but sets the level-up free mana, health and mana multipliers
 * to zero. It is passive and also runs on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreasePerksPerLevelUp : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreasePerksPerLevelUp";

		public override string Id
		{
			get
			{
				return IncreasePerksPerLevelUp.EffectId;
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
			StageScript.Instance.PlayerLogic.LevelUpPerks++;
			// Assigns 0 rather than scaling, so any earlier increase, such as
			// DecreasePerksPerLevelUp's 1.5, is lost.
			StageScript.Instance.PlayerLogic.LevelUpFreeManaMultiplier = 0f;
			StageScript.Instance.PlayerLogic.LevelUpHealthMultiplier = 0f;
			StageScript.Instance.PlayerLogic.LevelUpManaMultiplier = 0f;
		}

	}
}
