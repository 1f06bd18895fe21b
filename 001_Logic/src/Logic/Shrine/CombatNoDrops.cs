/*
 * Cuts enemy drops to a tenth. It is a Bad, non-passive shrine effect that is skipped on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatNoDrops : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatNoDrops";

		public override string Id
		{
			get
			{
				return CombatNoDrops.EffectId;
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
			// 0.1 scales the drop factor rather than zeroing it, so 1.0 becomes 0.1 and the factor
			// stays above zero.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropAmountFactor, new BuffFloat(BuffTypes.Multiplicative, 0.1f));
		}

	}
}
