/*
 * Sets the player's health drop rate to 10000 and multiplies the enemy drop rate factor by 1.2 for
 * the wave, with wave threat raised to 1.2.
 */
namespace Logic.RoomModifier {
	public class TeaParty : RoomModifier {


		public TeaParty(){}
		
		public override string Id { get { return "ModifierTeaParty"; } }

		public override float WaveThreatModifier {
			get {
				return 1.2f;
			}
		}

		public override void Start(FightScript fightScript) {
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.HealthDropRate, new Buffs.BuffFloat(Buffs.BuffTypes.SetValue, 10000f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.EnemyDropRateFactor, new Buffs.BuffFloat(Buffs.BuffTypes.Multiplicative, 1.2f));
		}
	}
}
