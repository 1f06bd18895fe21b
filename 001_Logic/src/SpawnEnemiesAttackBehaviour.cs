/*
 * Summons copies of a configured enemy around this enemy or the player, keeping at most
 * MaxAliveEnemies alive. CanPerformAttack and Attack both drop entries whose objects have been
 * destroyed. Attack then starts the Spawn coroutine and may heal the caster. Spawn places the
 * missing enemies one at a time. Each spot is tried up to 5 times and must pass a capsule overlap
 * test and a line-of-sight ray from this object. Placed enemies are registered with the stage and
 * tracked in spawnedEnemies.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Spawn Enemies Attack")]
class SpawnEnemiesAttackBehaviour : AttackBehaviour
{
    public string EnemyToSpawnId;
    public bool UniformAngle = false;

    public float TimeBetweenSpawns = 0;

    public bool SpawnAroundPlayer = false;
    public int MaxAliveEnemies = 3;

    public float MinSpawnRadius = 2;
    public float SpawnRadius = 5;


    /// <summary>
    /// Unity objects that were destroyed compare equal to null, and the pruning loops rely on that
    /// to shrink this list.
    /// </summary>
    List<GameObject> spawnedEnemies = new List<GameObject>();

    [Range(0,1)]
    public float HealOnSpawn = 0.1f;
    [Range(0, 1)]
    public float MaxHealOnSpawn = 0.3f;

    private IEnumerator Spawn()
    {
        // This is recomputed when the coroutine starts. Attack only starts it when the value is
        // positive, which keeps the slice division defined.
        var enemiesToSpawn = MaxAliveEnemies - spawnedEnemies.Count;
        var sliceAngle = 2 * Mathf.PI / enemiesToSpawn;
        var startAngle = GameMath.RandomAngle();

        var enemyDefinition = EnemyDefinitionManager.GetEnemy(EnemyToSpawnId);
        var center = SpawnAroundPlayer ? StageScript.Instance.Player.transform.position : transform.position;
        for (int i = 0; i < enemiesToSpawn; i++)
        {
            // Stops summoning as soon as the caster is no longer alive, even in the middle of a
            // batch.
            if (enemy.State != EnemyBehaviour.EnemyState.Alive)
            {
                yield break;
            }
            float angle = startAngle + sliceAngle * i;

            Vector3 colliderSize = enemyDefinition.ColliderSize;
            // Capsule radius is the smaller of half the height minus 0.1 and half the wider
            // horizontal extent. A collider of size (1, 2, 0.8) gives min(0.95, 0.5) = 0.5.
            float radius = System.Math.Min((colliderSize.y-0.1f)*0.5f, System.Math.Max(colliderSize.z * 0.5f, colliderSize.x*0.5f));
            for (int attempt = 0; attempt < 5; attempt++)
            {
                if (!UniformAngle)
                {
                    angle = GameMath.RandomAngle();
                }
				// On attempt 0 the exact slice angle is used. Later attempts jitter by attempt × a
				// random value in ±sliceAngle, so retries wander further from the slice.
				Vector2 randomPosition = GameMath.VectorFromAngle (angle + attempt * GameMath.Random.NextFloat (-sliceAngle, sliceAngle), 
					                         GameMath.Random.NextFloat (MinSpawnRadius, SpawnRadius));
                var offset = new Vector3(randomPosition.x, 0, randomPosition.y);

                var newPos = center + offset;
                var newBasePos = newPos + new Vector3(0, radius+0.1f, 0); 

                int maskLevel = (1 << GameGlobals.LayerLevel) | (1 << GameGlobals.LayerDefault);

                // The capsule runs from radius+0.1 above the ground to colliderSize.y, so its
                // lowest point sits 0.1 above the spot. Any level, default-layer or character
                // collider blocks the spot.
                bool collided = Physics.CheckCapsule(newBasePos,
                    newPos + new Vector3(0, colliderSize.y - radius, 0), radius, maskLevel | (1 << GameGlobals.LayerCharacter));
                
                var thisBasePos = transform.position + new Vector3(0, radius+0.1f, 0);
                var rayDir = newBasePos - thisBasePos;
                var rayLen = rayDir.magnitude;
                rayDir = rayDir.normalized;
                // Rejects spots with level or default-layer geometry between the caster and the
                // spawn point, so enemies do not appear behind walls.
                collided = collided || Physics.Raycast(thisBasePos, rayDir, rayLen, maskLevel);
                
                if (!collided)
                {
                    GameObject enemyResource = AssetCache.Load<GameObject>(enemyDefinition.ResourcePath);
                    GameObject enemyObject = (GameObject)Instantiate(enemyResource, newPos + new Vector3(0, 0.02f, 0), transform.rotation);
                    var eb = enemyObject.GetComponent<EnemyBehaviour>();
                    eb.SetIsSpawn(enemy.Id);
                    
                    spawnedEnemies.Add(enemyObject);

                    StageScript.Instance.EnemySpawned(eb);
                    StageScript.Instance.AddExtraEnemyToWave(enemyObject);

                    break;
                }
            }
            // The wait follows every enemy slot, even one whose 5 attempts all failed.
            yield return new WaitForSeconds(TimeBetweenSpawns);
        }
    }

    public override bool CanPerformAttack()
    {
        for (int i = 0; i < spawnedEnemies.Count; i++)
        {
            if (spawnedEnemies[i] == null)
            {
                // Decrementing after RemoveAt revisits the index that the next element shifted
                // into.
                spawnedEnemies.RemoveAt(i--);
            }
        }
        // The attack is allowed only while at most half the cap, rounded up, is alive. With
        // MaxAliveEnemies 3 it works at 0, 1 or 2 alive, and with a cap of 1 only at 0 alive.
        return spawnedEnemies.Count <= (MaxAliveEnemies+1)/2 && spawnedEnemies.Count < MaxAliveEnemies;
    }

    public override void Attack(GameObject attacker, Teams attackerTeam, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        for (int i = 0; i < spawnedEnemies.Count; i++)
        {
            if (spawnedEnemies[i] == null)
            {
                spawnedEnemies.RemoveAt(i--);
            }
        }
        int enemiesToSpawn = MaxAliveEnemies - spawnedEnemies.Count;
        if (enemiesToSpawn > 0)
        {
            PlaySound();
            StartCoroutine(Spawn());
            if (HealOnSpawn > 0)
            {
                // With MaxHealth 100, Health 20, MinHealth 0 and the default fractions, the value
                // is 20 + 10 = 30 and the cap is 30, so health becomes 30. Starting from 10, it
                // becomes 20.
                var newHealth = Mathf.Clamp(enemy.Health + enemy.MaxHealth * HealOnSpawn, enemy.Health, enemy.MinHealth + enemy.MaxHealth * MaxHealOnSpawn);
                enemy.Health = newHealth;
            }
        }
    }
}
