/*
 * Spawns one projectile per prefab in the list. CheckAim first corrects the shared direction: it
 * uses predictive or axis-locked aim for the Enemy team, and a pitch offset for any team.
 * GetDispersion then gives each projectile's index a 2D offset. Spray scales that offset into a
 * small rotation applied in the aimed frame. Subclasses reuse CheckAim and GetDispersion with
 * their own projectile scripts.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("RogueFPS/Attacks/Projectile Attack")]
class ProjectileAttackBehaviour : AttackBehaviour
{
    public List<GameObject> Projectiles = new List<GameObject>();
    public float VerticalSpray = 0;
    public float HorizontalSpray = 0;
    public bool PredictiveAim = false;
    public bool AimHorizontal=false;
    public bool AimVertical = false;
    public bool UniformVerticalSpray = false;
    public bool UniformHorizontalSpray = false;
    public float YAimOffset = 0;
    public bool UniformCircleSpray = false;
    public float MaxPredictionTime = 1.5f;
    public bool FirstProjectileInCenter = true;

    public override void Awake()
    {
        base.Awake();
        // Prediction reads Projectiles[0], so an empty list is rejected at load.
        if (Projectiles.Count == 0)
            throw new System.Exception("Projectile not set");
    }

    /// <summary>
    /// Changes the caller's direction in place. Axis aim and prediction apply only to the Enemy
    /// team, but the YAimOffset pitch below applies to any team.
    /// </summary>
    protected void CheckAim(Teams team, Vector3 origin, ref Quaternion direction)
    {
        if (team == Teams.Enemy)
        {
            if (PredictiveAim)
            {
                float projectileSpeed = Projectiles[0].GetComponent<ProjectileScript>().Speed;
                Vector3 targetPosition = StageScript.Instance.PlayerMove.AttackTarget.transform.position;
                Vector3 playerDirection = StageScript.Instance.PlayerMove.Speed;
                float distance = Vector3.Distance(targetPosition, origin);
                // Leads the target using the player's horizontal velocity and the first
                // projectile's speed, capped at MaxPredictionTime.
                Vector3 newDirection = GameGlobals.InterceptDirection(targetPosition, playerDirection._XZ(), origin, projectileSpeed, MaxPredictionTime);
                direction = Quaternion.LookRotation(newDirection, Vector3.up);
            }
            else if (AimVertical || AimHorizontal)
            {
                Vector3 targetPosition = StageScript.Instance.PlayerMove.AttackTarget.transform.position;
                float distance = Vector3.Distance(targetPosition, origin);
                // Starts from the current forward vector, stretched to the target distance, and
                // then replaces selected components. With origin (0,0,0) and target (3,1,4),
                // AimHorizontal sets x and z to 3 and 4 but keeps the original y. AimVertical sets
                // only y to 1.
                Vector3 originDir = direction * Vector3.forward * distance;
                if (AimHorizontal)
                {
                    originDir.x = targetPosition.x - origin.x;
                    originDir.z = targetPosition.z - origin.z;
                }
                if (AimVertical)
                {
                    originDir.y = targetPosition.y - origin.y;
                }
                direction = Quaternion.LookRotation(originDir.normalized, Vector3.up);
            }
        }
        if (YAimOffset != 0)
        {
            // This is a right-multiplied rotation about the left axis, so it pitches in the aimed
            // frame. A positive value tilts the shot upward.
            direction = direction * Quaternion.AngleAxis(YAimOffset, Vector3.left);
        }
    }

    /// <summary>
    /// Returns a 2D offset for one projectile. Uniform circle spray puts projectiles evenly on a
    /// circle, and optionally puts the first in the center. Otherwise each axis is either random
    /// within a unit circle or spread evenly along a line.
    /// </summary>
    protected Vector2 GetDispersion(int projectileIndex, int projectileCount)
    {
        var dispersion = GameMath.RandomPointInCircle();
        if (UniformCircleSpray)
        {
            if (FirstProjectileInCenter && projectileIndex == 0)
            {
                dispersion = Vector2.zero;
            }
            else
            {
                float angle;
                if (FirstProjectileInCenter)
                {
                    // With the center option, the remaining projectiles share the circle. For a
                    // count of 5, indices 1 to 4 get angles 0, π/2, π and 3π/2 before the
                    // quarter-turn offset below. A count of 1 only reaches index 0, so no division
                    // by zero occurs.
                    angle = 2 * Mathf.PI * (projectileIndex - 1) / (projectileCount - 1);

                }
                else
                {
                    angle = 2 * Mathf.PI * (projectileIndex) / (projectileCount);
                }
                // The quarter-turn offset makes the first ring projectile start at angle π/2
                // instead of 0.
                dispersion = GameMath.VectorFromAngle(angle + Mathf.PI / 2);
            }
        }
        else
        {
            if (UniformHorizontalSpray)
            {
                if (projectileCount > 1)
                    dispersion.x = -0.5f + (float)(projectileIndex) / (float)(projectileCount - 1);
                else
                    dispersion.x = 0;

            }
            if (UniformVerticalSpray)
            {
                if (projectileCount > 1)
                    dispersion.y = -0.5f + (float)(projectileIndex) / (float)(projectileCount - 1);
                else
                    dispersion.y = 0;
            }
        }
        return dispersion;
    }

    public override void Attack(GameObject attacker, Teams team, Vector3 origin, Quaternion direction, float damageMultiplier, StateEffect? stateEffect = null)
    {
        CheckAim(team, origin, ref direction);

        int count = Projectiles.Count;
        for (int i = 0; i < count; i++)
        {
            var proj = Projectiles[i];

            Vector2 disp = GetDispersion(i, count);
            // Spray turns the unit offset into tangents. With HorizontalSpray 0.5 and x = 0.5, the
            // direction becomes (0.25, 0, 1), roughly 14° to the side.
            Vector2 scaled = Vector2.Scale(disp, new Vector2(HorizontalSpray, VerticalSpray));
            Quaternion rot = Quaternion.LookRotation(new Vector3(scaled.x,scaled.y,1f), Vector3.up);
            // The spray rotation is right-multiplied, so it is applied relative to the aimed
            // direction, not world axes.
            Quaternion newDir = direction * rot;

            var projectile = Instantiate(proj, origin, newDir) as GameObject;
            projectile.GetComponent<ProjectileScript>().Init(attacker, team, origin, this, damageMultiplier, CheckStateEffect(stateEffect));
        }
        PlaySound();
    }
}
