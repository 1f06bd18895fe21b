/*
 * Trades fire rate for damage across all four weapon categories: fire rate factors are multiplied
 * by 0.15 and category damage boosts by 6, with wave threat at 0.8.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class ReducePlayerAttackRate2 : RoomModifier {

		public ReducePlayerAttackRate2(){}
		
		public override string Id { get { return "ModifierReducePlayerAttackRate2";} }

		public override float WaveThreatModifier {
			get {
				return 0.8f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			// Worked numbers: a fire rate of 1.0 becomes 0.15 and a damage boost of 1.0 becomes 6,
			// so if both scale linearly the output over time is 0.15 × 6 = 0.9 of normal.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 0.15f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 0.15f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 0.15f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 0.15f));


			// Damage buffs are added in the order Mana3, Mana2, Mana1, Free, the reverse of the
			// fire rate calls; each category still gets one buff of each kind.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 6f));
		}
	}
	}
