/*
 * Drops several explosions around a chosen center. The center is the origin, or, with AimEnemies,
 * the nearest other character inside a forward cone. If no such character exists, it is a point
 * found by a forward raycast or placed at MaxDistance. A random count of strikes then goes first
 * to characters within Radius of the center, excluding the attacker but not filtered by team. The
 * rest land on random ground points in that radius.
 */
using System.Linq;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Random Divine Attack")]
class RandomDivineAttackBehaviour : AttackBehaviour
{
    public GameObject ExplosionPrefab;

    public bool AimEnemies = true;

    public float Radius = 4;
    public float HeightAppear = 8;
    public int MaxAttacks = 5;
    public int MinAttacks = 2;
    public float AttackAngle = 20;
    public float MaxDistance = 30;
    public float RaycastBackDistance = 4;

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        Vector3 position = origin;
        if (AimEnemies)
        {
            Collider targetEnemy = null;
            float minDistance = float.MaxValue;
            // AttackAngle is the full cone width, so a value of 20 accepts targets up to 10°
            // either side of forward.
            var colliders = Physics.OverlapSphere(origin, MaxDistance, 1 << GameGlobals.LayerCharacter);
            foreach (var col in colliders)
            {
                if (col.gameObject == attacker)
                    continue;
                Vector3 originToEnemy = col.transform.position - origin;
                float distance = originToEnemy.magnitude;
                if (distance < minDistance && Vector3.Angle(direction * Vector3.forward, originToEnemy) <= AttackAngle*0.5f)
                {
                    targetEnemy = col;
                    minDistance = distance;
                }
            }
            if (targetEnemy != null)
            {
                position = targetEnemy.transform.position;
            }
            else
            {
                var hitInfo = new RaycastHit();
                // The ray starts 5% of MaxDistance ahead of the origin, 1.5 units by default,
                // which keeps it from hitting the caster's own collider.
                if (Physics.Raycast(origin + direction * Vector3.forward * (MaxDistance * 0.05f), direction * Vector3.forward, out hitInfo, MaxDistance, (1 << GameGlobals.LayerCharacter) | (1 << GameGlobals.LayerLevel)))
                {
                    // Backing off by RaycastBackDistance keeps the center in front of a wall the
                    // ray hit rather than inside it.
                    position = hitInfo.point - direction * Vector3.forward * RaycastBackDistance;
                }
                else
                {
                    position = origin + direction * Vector3.forward * MaxDistance;
                }
            }

        }

        var colls = Physics.OverlapSphere(position, Radius, 1 << GameGlobals.LayerCharacter).ToList();
        for (int i = colls.Count - 1; i >= 0; i--)
        {
            if (colls[i].gameObject == attacker)
                colls.RemoveAt(i);
        }
        // The integer Random.Range excludes its upper bound, so the defaults give 2, 3 or 4
        // strikes, never 5.
        int attackCount = Random.Range(MinAttacks, MaxAttacks);
        GameMath.Pick(colls, attackCount);
        // The character strikes are spawned at the body's position, using the list as it stands
        // after Pick.
        for (int i = 0; i < colls.Count; i++)
        {
            Vector3 pos = colls[i].transform.position;
            Vector3 spawnPos = pos + new Vector3(0, HeightAppear, 0);
            Quaternion spawnRot = Quaternion.LookRotation(Vector3.down, Vector3.forward);
            StageScript.Instance.SpawnExplosion(ExplosionPrefab, pos, team, this, damageMultiplier, CheckStateEffect(stateEffect));
        }
        // Fills the remaining strikes on the ground. With 3 strikes and 1 character in range, one
        // lands on the character and two at random spots. If there are already enough characters,
        // this loop does not run.
        for (int i = colls.Count; i < attackCount; i++)
        {
            Vector2 disp = Random.insideUnitCircle * Radius;
            Vector3 pos = position + new Vector3(disp.x, 0, disp.y);
            Vector3 spawnPos = pos + new Vector3(0, HeightAppear, 0);
            Quaternion spawnRot = Quaternion.LookRotation(Vector3.down, Vector3.forward);
            RaycastHit hitInfo;
            // The ray runs down from HeightAppear above the center plane for twice that height. A
            // random spot with no floor or character below it produces no explosion.
            if (Physics.Raycast(spawnPos, Vector3.down, out hitInfo, HeightAppear*2, (1 << GameGlobals.LayerCharacter) | (1 << GameGlobals.LayerLevel)))
            {
                StageScript.Instance.SpawnExplosion(ExplosionPrefab, hitInfo.point, team, this, damageMultiplier, CheckStateEffect(stateEffect));
            }
        }
        PlaySound();
    }
}
