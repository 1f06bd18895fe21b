/*
 * Trades mana efficiency for power on the Mana1 to Mana3 weapon categories: mana usage is scaled
 * by 6 and damage by 4 through wave buffs. It is Mixed and non-passive, so it applies only on a
 * fresh activation and adds nothing on load. The Free category is left unchanged.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class CombatManaDamage : ShrineEffect {

		public static readonly string EffectId = "ShrineCombatManaDamage";

		public override string Id
		{
			get
			{
				return CombatManaDamage.EffectId;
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
			// For each mana category, a usage factor of 1.0 becomes 6.0.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 6f));
			// A damage boost of 1.0 becomes 4.0. Set against the usage step above, the ratio of
			// damage factor to usage factor goes from 1 to 4/6.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 4f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 4f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 4f));
		}

	}
}
