/*
 * Shrinks every spawned enemy to 0.6 of its scale and 0.7 of its health while making it 1.15 times
 * as fast; threat stays at 1.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class SmallEnemies : RoomModifier {

		public SmallEnemies(){}
		
		public override string Id { get { return "ModifierSmallEnemies"; } }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			enemy.Scale *= 0.6f;
			enemy.SpeedMultiplier.MulValue(1.15f);
			enemy.HealthMultiplier *= 0.7f;
		}
	}
}
