/*
 * Attack only starts a coroutine, which rains projectiles for AttackDuration seconds at random XZ
 * spots inside the current room's bounds. Each meteor spawns at world height SpawnHeight pointing
 * straight down. Origin and direction are ignored. Because the loop is a coroutine on this
 * component, it ends early if the component's object is disabled or destroyed.
 */
using UnityEngine;
using System.Collections;
using Lorrevia.Utils;

class MeteorShowerAttackBehaviour : AttackBehaviour
{
    public GameObject Projectile;
    public float AttackDuration = 10;
    public float MeteorFrequency = 1; //meteors per second
    public float SpawnHeight = 15;

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        StartCoroutine(DoAttack(attacker, team, damageMultiplier, stateEffect));
    }

    IEnumerator DoAttack(GameObject attacker, Teams team, float damageMultiplier, StateEffect? stateEffect)
    {
        float startTime = Time.time;
        PlaySound();
        // The first meteor spawns immediately and the time check runs after each wait. With a
        // duration of 10 and a frequency of 1, meteors fall at about 0, 1, … 9 seconds, which is
        // 10 in all.
        while (Time.time - startTime < AttackDuration)
        {
            SpawnAttack(attacker, team, damageMultiplier, CheckStateEffect(stateEffect));
            yield return new WaitForSeconds(1f / MeteorFrequency);
        }
    }

    private void SpawnAttack(GameObject attacker, Teams team, float damageMultiplier, EnemyStateEffects stateEffects)
    {
        // When no room is active, this tick spawns nothing, but the coroutine keeps running.
        if (StageScript.Instance.CurrentRoom != null)
        {
            Vector3 roomMin = StageScript.Instance.CurrentRoom.MinPosition;
            Vector3 roomMax = StageScript.Instance.CurrentRoom.MaxPosition;

            // SpawnHeight is an absolute Y value, not an offset above the room floor.
            Vector3 spawnPos = new Vector3(GameMath.Random.NextFloat(roomMin.x, roomMax.x), SpawnHeight, GameMath.Random.NextFloat(roomMin.z, roomMax.z));
            Quaternion spawnRot = Quaternion.LookRotation(Vector3.down);
            var proj = Instantiate(Projectile, spawnPos, spawnRot) as GameObject;
            proj.GetComponent<ProjectileScript>().Init(attacker, team, spawnPos, this, damageMultiplier, stateEffects);
        }
    }
}
