/*
 * Multiplies the speed multiplier of every spawned enemy by 0.75 and rates each enemy's threat at
 * 0.85.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class SlowEnemies : RoomModifier {

		public SlowEnemies(){}
		
		public override string Id { get { return "ModifierSlowEnemies"; } }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override float EnemyThreatModifier {
			get {
				return 0.85f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Applied once per spawn, extra enemies included, so a speed of 4 becomes 3.
			enemy.SpeedMultiplier.MulValue(0.75f);
		}
	}
}
