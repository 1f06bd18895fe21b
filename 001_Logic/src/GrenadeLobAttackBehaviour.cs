/*
 * Lobs every grenade prefab in the list at the player's attack target. Each grenade gets an
 * independent random offset inside a circle of SpreadRadius on the ground plane. The attack only
 * happens for the Enemy team, and with any other team nothing spawns and no sound plays.
 * Predictive aim first moves the target point to where the player is expected to be. Each
 * grenade's Init receives its own landing point.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Grenade Attack")]
internal class GrenadeLobAttackBehaviour : AttackBehaviour
{
    public List<GrenadeScript> Projectiles = new List<GrenadeScript>();
    public float SpreadRadius = 0.0f;
    public bool PredictiveAim = false;
    public float MaxPredictionTime = 1.5f;

    public override void Awake()
    {
        base.Awake();
        // At least one projectile is required, because prediction reads the first one's speed.
        if (Projectiles.Count == 0)
            throw new System.Exception("Projectile not set");
    }


    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect)
    {
        if (team == Teams.Enemy)
        {
            Vector3 aimPoint = StageScript.Instance.PlayerMove.AttackTarget.transform.position;

            if (PredictiveAim)
            {
                // The first prefab's ProjectileScript speed is used for every grenade's
                // prediction, so that prefab must carry that component.
                float projectileSpeed = Projectiles[0].GetComponent<ProjectileScript>().Speed;
                Vector3 playerDirection = StageScript.Instance.PlayerMove.Speed;
                // Prediction runs on the XZ plane only, and no further ahead than
                // MaxPredictionTime. The target's height is kept in the next line.
                Vector2 interceptPoint = GameGlobals.InterceptPoint(aimPoint._XZ(), playerDirection._XZ(), origin._XZ(), projectileSpeed, MaxPredictionTime);
                aimPoint = new Vector3(interceptPoint.x, aimPoint.y, interceptPoint.y);
            }

            int projectileCount = Projectiles.Count;
            for (int i = 0; i < projectileCount;i++ )
            {
                GameObject projectilePrefab = Projectiles[i].gameObject;

                // Each grenade draws a separate random point in a unit-scaled circle, so one
                // volley scatters rather than stacking.
                Vector2 dispersion = GameMath.RandomPointInCircle();
                Vector2 aimDisplacement = dispersion * SpreadRadius;
                Vector3 newAimPoint = aimPoint;
                newAimPoint.x += aimDisplacement.x;
                newAimPoint.z += aimDisplacement.y;

                Quaternion rotation = Quaternion.LookRotation(newAimPoint - origin, Vector3.up);
                var proj = Instantiate(projectilePrefab, origin, rotation) as GameObject;
                // Init receives the displaced aim point, not the player's position, so each
                // grenade flies to its own spot.
                proj.GetComponent<GrenadeScript>().Init(attacker, team, origin, newAimPoint, this, damageMultiplier, CheckStateEffect(stateEffect));
            }
            PlaySound();
        }
    }
}
