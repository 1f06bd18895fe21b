/*
 * Shifts mana income away from pickups and toward damage. Pickup mana is scaled down and mana
 * regeneration from damage is raised, only on a fresh activation.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatManaFromDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatManaFromDamage";

		public override string Id
		{
			get
			{
				return CombatManaFromDamage.EffectId;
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
			// Multiplicative 0.2 takes a pickup mana multiplier of 1.0 to 0.2.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.PickupManaMultiplier, new BuffFloat(BuffTypes.Multiplicative, 0.2f));
			// Additive, so 2 is added to the current regeneration value rather than scaling it; a
			// value of 0 still becomes 2.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationFromDamage, new BuffFloat(BuffTypes.Additive, 2f));
		}

	}
}
