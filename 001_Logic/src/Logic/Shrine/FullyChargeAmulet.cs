/*
 * Charges the player's current amulet by its required charge. The effect is offered only while an
 * amulet is held and is skipped on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class FullyChargeAmulet : ShrineEffect {

		public static readonly string EffectId = "ShrineFullyChargeAmulet";

		public override string Id
		{
			get
			{
				return FullyChargeAmulet.EffectId;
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
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// The holder is checked again here, so the call does nothing if no amulet is held when
			// the effect is applied.
			if (StageScript.Instance.PlayerLogic.CurrentAmulet != null)
			{
				// This adds RequiredCharge to the existing charge instead of setting it. A charge
				// of 3 with a requirement of 10 asks for 13; any cap is left to IncCharge.
				StageScript.Instance.PlayerLogic.CurrentAmulet.IncCharge(StageScript.Instance.PlayerLogic.CurrentAmulet.RequiredCharge);
			}
		}

		public override bool IsAvailable
		{
			get
			{
				return StageScript.Instance.PlayerLogic.CurrentAmulet != null;
			}
		}

	}
}
