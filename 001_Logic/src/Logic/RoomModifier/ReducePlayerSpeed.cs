/*
 * Multiplies the player's move speed by 0.75 for the wave, so 8 becomes 6, and lowers wave threat
 * to 0.8.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class ReducePlayerSpeed : RoomModifier {

		public ReducePlayerSpeed(){}
		
		public override string Id { get { return "ModifierReducePlayerSpeed";} }

		public override float WaveThreatModifier {
			get {
				return 0.8f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.MoveSpeed, new BuffFloat(BuffTypes.Multiplicative, 0.75f));
		}
	}
}
