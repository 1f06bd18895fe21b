/*
 * Gives every spawned enemy outside the Fly category an ExplodeOnDie component that releases the
 * ShockwaveAttack prefab when it dies.
 */
using Logic.Buffs;
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class ShockOnDeath : RoomModifier {

		public ShockOnDeath(){}
		
		public override string Id { get { return "ModifierShockOnDeath";} }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Only flying enemies are excluded; extra enemies still get the component.
			if(enemy.EnemyCategory != EnemyCategories.Fly) {
				var exp = enemy.gameObject.AddComponent<ExplodeOnDie>();
				exp.ExplosionPrefab = Resources.Load<GameObject>("Projectiles/ShockwaveAttack");
				exp.DamageSource = Teams.None;
			}
		}
	}
}
