/*
 * Halves every spawned enemy's damage multiplier rather than health, with per-enemy threat at 0.8;
 * with MaxManaShield's 1.5 as well, the result would be 0.75.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class WeakEnemies2 : RoomModifier {

		public WeakEnemies2(){}
		
		public override string Id { get { return "ModifierWeakEnemies2";} }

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
			enemy.DamageMultiplier *= 0.5f;
		}
	}
}
