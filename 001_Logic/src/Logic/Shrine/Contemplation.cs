/*
 * Converts half of the player's current health and half of each of the three mana pools into
 * experience, then halves those pools. It is non-passive and skipped on load.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine {
	class Contemplation : ShrineEffect {

		public static readonly string EffectId = "ShrineContemplation";

		public override string Id
		{
			get
			{
				return Contemplation.EffectId;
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
			// Experience is summed before the halving below; reversing the order would base it on
			// values that are already halved. For example, health 80 and mana 40, 20 and 0 give
			// 40+20+10+0 = 70 experience.
			float experience = StageScript.Instance.PlayerLogic.Health.Value * 0.5f;
			experience += StageScript.Instance.PlayerLogic.Mana1.Value * 0.5f;
			experience += StageScript.Instance.PlayerLogic.Mana2.Value * 0.5f;
			experience += StageScript.Instance.PlayerLogic.Mana3.Value * 0.5f;
			StageScript.Instance.PlayerLogic.Health.Value *= 0.5f;
			StageScript.Instance.PlayerLogic.Mana1.Value *= 0.5f;
			StageScript.Instance.PlayerLogic.Mana2.Value *= 0.5f;
			StageScript.Instance.PlayerLogic.Mana3.Value *= 0.5f;
			StageScript.Instance.PlayerLogic.IncExperience(Mathf.RoundToInt(experience));
		}

	}
}
