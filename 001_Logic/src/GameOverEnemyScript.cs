/*
 * Spawns a run of inert enemies inside a box as physics debris. Start launches a coroutine that
 * waits half a burst interval and then emits BurstCount bursts of BurstSize enemies, playing the
 * attached audio at a random pitch for each burst. Each spawned enemy has its behaviour, movement,
 * attack and animation components disabled. It then either goes into ragdoll with a random impulse
 * or, when it has no ragdoll script, its rigidbodies get one shared random velocity plus a random
 * torque.
 */
using System.Collections;
using UnityEngine;
using Logic;
using Logic.Animation.Blend;
using Lorrevia;
using Lorrevia.Utils;

class GameOverEnemyScript : MonoBehaviour
{
    public GameObject[] RagdollPrefabs;
    /// <summary>
    /// These are the full extents of the spawn box: spawn offsets are halved, so enemies land
    /// inside the same box the gizmo draws.
    /// </summary>
    public Vector3 boxSize = Vector3.one;

    public Vector3 minImpulse = new Vector3(-3f, -1f, -3f);
    public Vector3 maxImpulse = new Vector3(3f, 3f, 3f);

    public int BurstCount = 10;
    public float BurstInterval = 5f;
    public int BurstSize = 20;

    public float BurstInnerInterval = 0.04f;
    public float BurstRandomInterval = 0.02f;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(transform.position, boxSize);
    }

    void Start()
    {
        StartCoroutine(SpawnEnemies());
    }

    IEnumerator SpawnEnemies()
    {
        // With the defaults the first burst begins after 2.5 s, and each burst is followed by a 5
        // s pause.
        yield return new WaitForSeconds(this.BurstInterval * 0.5f);
        for (int j = 0; j < BurstCount; j++)
        {
            if (audio != null)
            {
                audio.pitch = GameMath.Random.NextFloat(0.85f, 1.05f);
                audio.Play();
            }

            for (int i = 0; i < BurstSize; i++)
            {
                SpawnEnemy();
                // Each enemy waits 0.04 s plus a random extra, so a default burst of 20 enemies
                // lasts at least 0.8 s.
                yield return new WaitForSeconds(BurstInnerInterval + GameMath.Random.NextFloat(BurstRandomInterval));
            }
            yield return new WaitForSeconds(BurstInterval);
        }
    }

    void SpawnEnemy()
    {
        GameObject prefab = GameMath.PickOne(RagdollPrefabs);
        var pos = this.transform.position + new Vector3(
            GameMath.Random.NextFloat(-boxSize.x, boxSize.x),
            GameMath.Random.NextFloat(-boxSize.y, boxSize.y),
            GameMath.Random.NextFloat(-boxSize.z, boxSize.z)) * 0.5f;
        var enemy = Instantiate(prefab, pos, Random.rotation) as GameObject;

        // Disabling these components keeps the spawned enemies from acting, so they only fall
        // under physics.
        var skullScripts = enemy.GetComponentsInChildren<EnemyBehaviour>();
        foreach (var scr in skullScripts)
        {
            scr.enabled = false;
        }

        var enemyMoveBehaviours = enemy.GetComponentsInChildren<EnemyMoveBehaviour>();
        foreach (var enemyMoveBehaviour in enemyMoveBehaviours)
        {
            enemyMoveBehaviour.enabled = false;
        }

        var enemyAttackBehaviours = enemy.GetComponentsInChildren<EnemyAttackBehaviour>();
        foreach (var enemyAttackBehaviour in enemyAttackBehaviours)
        {
            enemyAttackBehaviour.enabled = false;
        }

        var enemyAnimations = enemy.GetComponentsInChildren<EnemyAnimation>();
        foreach (var enemyAnimation in enemyAnimations)
        {
            enemyAnimation.enabled = false;
        }


        var ragdoll = enemy.GetComponentsInChildren<RagdollScript>();
        foreach (var rs in ragdoll)
        {
            rs.StartRagdoll(
                new Vector3(Random.Range(minImpulse.x, maxImpulse.x),
                    Random.Range(minImpulse.y, maxImpulse.y),
                    Random.Range(minImpulse.z, maxImpulse.z)));
        }

        // A prefab without a ragdoll script sends every rigidbody off at the same velocity, so its
        // pieces move together. Each rigidbody still gets its own torque, scaled by up to the
        // impulse's magnitude in either direction.
        if (ragdoll.Length == 0)
        {
            var list = enemy.GetComponentsInChildren<Rigidbody>();
            var impulse = new Vector3(Random.Range(minImpulse.x, maxImpulse.x),
                    Random.Range(minImpulse.y, maxImpulse.y),
                    Random.Range(minImpulse.z, maxImpulse.z));
            foreach (var r in list)
            {
                r.velocity = impulse;
                r.AddTorque(GameMath.RandomVector3() * Random.Range(-impulse.magnitude, impulse.magnitude), ForceMode.Impulse);
            }
        }
    }
}
