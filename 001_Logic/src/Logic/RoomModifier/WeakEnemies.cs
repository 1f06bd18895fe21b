/*
 * Halves every spawned enemy's health multiplier, extra enemies included, and lowers per-enemy
 * threat to 0.8; after ToughEnemies' 1.5 the result would be 0.75.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class WeakEnemies : RoomModifier {

		public WeakEnemies(){}
		
		public override string Id { get { return "ModifierWeakEnemies";} }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override float EnemyThreatModifier {
			get {
				return 0.8f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			enemy.HealthMultiplier *= 0.5f;
		}
	}
}
