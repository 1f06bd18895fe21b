/*
 * Lowers armor effectiveness through a wave buff. It is Bad and non-passive, so it returns early
 * on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatReceivedDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatReceivedDamage";

		public override string Id
		{
			get
			{
				return CombatReceivedDamage.EffectId;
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
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// Multiplicative 0.75 takes armor effectiveness from 1.0 to 0.75, a quarter lost.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ArmorEffectiveness, new BuffFloat(BuffTypes.Multiplicative, 0.75f));
		}

	}
}
