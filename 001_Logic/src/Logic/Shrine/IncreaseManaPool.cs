/*
 * Raises the maximum of all four mana pools, Mana1 to Mana3 and ManaFree, by 20%. Though passive,
 * it returns on load, so only a fresh application changes the maxima.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine {
	class IncreaseManaPool : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseManaPool";

		public override string Id
		{
			get
			{
				return IncreaseManaPool.EffectId;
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
			// Each max is scaled as a float and then rounded to the nearest integer: 47 gives
			// 56.4, so 56, and 33 gives 39.6, so 40. Current values are left as they are.
			StageScript.Instance.PlayerLogic.Mana1.MaxValue = Mathf.RoundToInt((float)StageScript.Instance.PlayerLogic.Mana1.MaxValue * 1.2f);
			StageScript.Instance.PlayerLogic.Mana2.MaxValue = Mathf.RoundToInt((float)StageScript.Instance.PlayerLogic.Mana2.MaxValue * 1.2f);
			StageScript.Instance.PlayerLogic.Mana3.MaxValue = Mathf.RoundToInt((float)StageScript.Instance.PlayerLogic.Mana3.MaxValue * 1.2f);
			StageScript.Instance.PlayerLogic.ManaFree.MaxValue = Mathf.RoundToInt((float)StageScript.Instance.PlayerLogic.ManaFree.MaxValue * 1.2f);
		}

	}
}
