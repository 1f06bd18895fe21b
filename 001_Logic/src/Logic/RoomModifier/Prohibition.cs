/*
 * Sets the player's health drop rate to 0 through a SetValue wave buff and lowers wave threat to
 * 0.9.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class Prohibition : RoomModifier {

		public Prohibition(){}
		
		public override string Id { get { return "ModifierProhibition";} }

		public override float WaveThreatModifier {
			get {
				return 0.9f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.HealthDropRate, new BuffFloat(BuffTypes.SetValue, 0));
		}
	}
}
