/*
 * Raises maximum health by 20%. It is passive, but it returns on load, so only a fresh application
 * changes it.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine {
	class IncreaseMaxHealth : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseMaxHealth";

		public override string Id
		{
			get
			{
				return IncreaseMaxHealth.EffectId;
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
			if (isLoading)
			{
				return;
			}
			// CeilToInt rounds any fraction up: 47 × 1.2 = 56.4 gives 57, unlike the nearest
			// rounding used for the mana pools.
			StageScript.Instance.PlayerLogic.Health.MaxValue = Mathf.CeilToInt((float)StageScript.Instance.PlayerLogic.Health.MaxValue * 1.2f);
		}

	}
}
