/*
 * Multiplies every spawned enemy's health multiplier by 1.5, so 1 becomes 1.5, and raises
 * per-enemy threat to 1.15.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class ToughEnemies : RoomModifier {

		public ToughEnemies(){}
		
		public override string Id { get { return "ModifierToughEnemies";} }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override float EnemyThreatModifier {
			get {
				return 1.15f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			enemy.HealthMultiplier *= 1.5f;
		}
	}
}
