/*
 * For the Enemy team only, places each prefab in the list once on the level floor around the
 * player's attack target, with no team or damage data passed on. Each prefab gets up to 5 tries at
 * a ring position between MinRadius and SpreadRadius. A try succeeds when a downward ray finds
 * level geometry, and if all 5 miss, that prefab is skipped. The sound plays whether or not
 * anything was placed.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Spawn Attack around player")]
class SpawnAttackAroundPlayerBehaviour : AttackBehaviour
{
    public List<GameObject> Attacks = new List<GameObject>();
    public bool UniformAngle = false;
    public float SpreadRadius = 4;
    public float MinRadius = 2;

    public override void Awake()
    {
        base.Awake();
        if (Attacks.Count == 0)
            throw new System.Exception("Projectile not set");
    }


    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        if (team == Teams.Enemy)
        {
            Vector3 aimPoint = StageScript.Instance.PlayerMove.AttackTarget.transform.position;

            int projectileCount = Attacks.Count;
            for (int i = 0; i < projectileCount; i++)
            {
                GameObject attackPrefab = Attacks[i];
                for (int j = 0; j < 5; j++)
                {

                    float angle = GameMath.RandomAngle();
                    if (UniformAngle)
                    {
                        // With UniformAngle, the four prefabs land at 0, π/2, π and 3π/2. Every
                        // retry keeps the same angle and only draws a new radius.
                        angle = (float)i / projectileCount * 2 * Mathf.PI;
                    }

                    Vector2 aimDisplacement = GameMath.VectorFromAngle(angle, GameMath.Random.NextFloat(MinRadius, SpreadRadius));
                    Vector3 newAimPoint = aimPoint;
                    newAimPoint.x += aimDisplacement.x;
                    newAimPoint.z += aimDisplacement.y;

                    RaycastHit hitInfo;
                    // The ray starts 2 units above the candidate point and reaches 6 units down.
                    // It therefore accepts floors from 2 above to 4 below the target's height.
                    if (Physics.Raycast(new Ray(newAimPoint + new Vector3(0,2,0), Vector3.down), out hitInfo, 6, 1 << GameGlobals.LayerLevel))
                    {
                        // The 0.05 lift keeps the spawned prefab from sitting inside the floor.
                        newAimPoint = hitInfo.point + new Vector3(0, 0.05f, 0);
                        var attack = Instantiate(attackPrefab, newAimPoint, Quaternion.identity) as GameObject;
                        break;
                    }
                }

            }
            PlaySound();
        }
    }
}
