/*
 * Cuts the player's ground acceleration to a fifth for the fight and restores the saved value on
 * clear.
 */
using Logic.Buffs;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class Slippery : RoomModifier {

		float defaultGroundAccel;

		public Slippery(){}
		
		public override string Id { get { return "ModifierSlippery"; } }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			fightScript.OnClear += fightScript_OnClear;
			// The value read here is what clear puts back, so 50 drops to 10 and returns to 50,
			// and any change made elsewhere during the fight is overwritten.
			defaultGroundAccel = StageScript.Instance.PlayerMove.GroundAcceleration;

			StageScript.Instance.PlayerMove.GroundAcceleration = defaultGroundAccel*0.2f;
		}

		private void fightScript_OnClear(FightScript obj) {
			StageScript.Instance.PlayerMove.GroundAcceleration = defaultGroundAccel;
		}
	}
}
