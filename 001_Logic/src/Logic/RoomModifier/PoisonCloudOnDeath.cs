/*
 * Attaches an ExplodeOnDie component to every spawned enemy, extra ones included, so each death
 * releases the PoisonCloudExplosion prefab.
 */
using Logic.Buffs;
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class PoisonCloudOnDeath : RoomModifier {

		public PoisonCloudOnDeath(){}
		
		public override string Id { get { return "ModifierPoisonCloudOnDeath";} }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Each enemy gets its own component, set up right after it spawns.
			var exp = enemy.gameObject.AddComponent<ExplodeOnDie>();
			exp.ExplosionPrefab = Resources.Load<GameObject>("Projectiles/PoisonCloudExplosion");
			exp.DamageSource = Teams.None;
		}
	}
}
