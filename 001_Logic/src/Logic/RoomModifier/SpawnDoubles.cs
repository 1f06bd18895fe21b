/*
 * Halves the health of each normally spawned enemy and tries to place one half-health copy of it 2
 * to 5 units away. A spot is accepted only if a capsule sized from the enemy's box collider fits
 * there clear of the level, character and default layers, and a capsule swept from the enemy
 * toward it meets no level or default geometry. Up to five random spots are tried, and the first
 * that passes wins. The copy is registered with the stage as an extra enemy, and this handler
 * ignores extra enemies.
 */
using Logic.Buffs;
using System;
using System.Linq;
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class SpawnDoubles : RoomModifier {

		public SpawnDoubles(){}

		public override string Id { get { return "ModifierSpawnDoubles"; } }

		public override float WaveThreatModifier {
			get {
				return 1.5f;
			}
		}


		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			if(!isExtraEnemy) {
				enemy.HealthMultiplier *= 0.5f;
				float minDist = 2f;
				float maxDist = 5f;

				var boxCollider = enemy.collider as BoxCollider;
				var v = boxCollider.size;

				// Capsule radius: half the larger horizontal size, capped so the capsule fits the
				// height. A size of (1, 2, 0.6) gives min(0.95, 0.5) = 0.5.
				float r = Math.Min((v.y - 0.1f) * 0.5f, Math.Max(v.z * 0.5f, v.x * 0.5f));

				for(int i = 0; i < 5; i++) {

					var randomDir = GameMath.VectorFromAngle(GameMath.RandomAngle(), GameMath.Random.NextFloat(minDist, maxDist));
					var randomPosDir = new Vector3(randomDir.x, 0, randomDir.y);
					Vector3 randomPos = enemy.transform.position + randomPosDir;


					bool possible = Physics.CheckCapsule(
						randomPos + new Vector3(0, r + 0.1f,0),
						randomPos + new Vector3(0, boxCollider.size.y - r, 0),
						r,
						(1 << GameGlobals.LayerLevel) | (1 << GameGlobals.LayerCharacter) | (1 << GameGlobals.LayerDefault));

					// The sweep checks only the level and default layers, so characters standing
					// between the two spots do not block the copy.
					possible = possible || Physics.CapsuleCast(
						enemy.transform.position + new Vector3(0,r+0.1f,0),
						enemy.transform.position + new Vector3(0, boxCollider.size.y - r, 0),
						r,
						randomPosDir.normalized,
						randomPosDir.magnitude,
						(1 << GameGlobals.LayerLevel) | (1 << GameGlobals.LayerDefault));


					if(!possible) {
						var prefab = AssetCache.Load<GameObject>(EnemyDefinitionManager.GetEnemy(enemy.Id).ResourcePath);

						var obj = UnityEngine.Object.Instantiate(prefab, randomPos + new Vector3(0, 0.02f, 0), enemy.transform.rotation) as GameObject;

						var b = obj.GetComponent<EnemyBehaviour>();
						b.Threat = 1;
						b.SetIsSpawn(null);
						b.HealthMultiplier *= 0.5f;
						StageScript.Instance.EnemySpawned(b);
						StageScript.Instance.AddExtraEnemyToWave(obj);
						
						// Stop after the first copy; when all five tries fail, no copy is made,
						// but the original keeps its halved health.
						break;
					}
				}
			}
		}
	}
}
