/*
 * Multiplies the fire rate factor of all four weapon categories, Mana1 to Mana3 and Free, by 0.6
 * for the wave, and lowers wave threat to 0.8.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class ReducePlayerAttackRate : RoomModifier {

		public ReducePlayerAttackRate(){}
		
		public override string Id { get { return "ModifierReducePlayerAttackRate";} }

		public override float WaveThreatModifier {
			get {
				return 0.8f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			// A factor of 1.0 becomes 0.6. Each category needs its own call, and Free is included
			// here, unlike the mana-only buffs in ManaDrain.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 0.6f));
		}
	}
	}
