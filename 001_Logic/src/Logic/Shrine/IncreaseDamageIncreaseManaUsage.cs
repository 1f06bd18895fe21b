/*
 * Raises damage by 20% and mana usage by 25% on all four weapon categories, Free included. It is
 * passive and is also applied on load.
 */
using Logic.Buffs;

namespace Logic.Shrine {
	class IncreaseDamageIncreaseManaUsage : ShrineEffect {

		public static readonly string EffectId = "ShrineIncreaseDamageIncreaseManaUsage";

		public override string Id
		{
			get
			{
				return IncreaseDamageIncreaseManaUsage.EffectId;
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
				return true;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			// After one application a damage boost of 1.0 becomes 1.2 and a usage factor of 1.0
			// becomes 1.25, so the damage factor divided by the usage factor is 0.96.
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2).MulValue(1.2f);
			StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3).MulValue(1.2f);
			// Unlike CombatInfiniteMana and CombatManaDamage, this effect also scales the Free
			// category's mana usage factor.
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Free).MulValue(1.25f);
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(1.25f);
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(1.25f);
			StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(1.25f);
		}
	}
}
