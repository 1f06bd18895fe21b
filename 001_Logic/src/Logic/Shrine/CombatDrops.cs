/*
 * Triples enemy drops through a wave buff. It is a Good, non-passive shrine effect that is applied
 * only on a fresh activation.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatDrops : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatDrops";

		public override string Id
		{
			get
			{
				return CombatDrops.EffectId;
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
			// When isLoading is true the method returns before this line, so the buff is not added
			// again. Multiplicative 3 takes a drop factor of 1.0 to 3.0.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropAmountFactor, new BuffFloat(BuffTypes.Multiplicative, 3f));
		}

	}
}
