/*
 * Moves the projectile along its initial forward direction at Speed, adding a sine offset on an
 * axis perpendicular to that direction and turned by Angle about it. Each fixed step recomputes
 * the position from elapsed time instead of adding to the last position, so Init must run first.
 */
using UnityEngine;


[AddComponentMenu("RogueFPS/Projectiles/Sine Bullet Projectile")]
public class SineBulletScript : ProjectileScript
{
    public float Amplitude = 4.0f;


    public float Frequency = 2.0f;


    [Range(0, 360)]
    public int Angle;


    public bool RandomAngle;


    protected Vector3 direction;


    protected Vector3 axisOffset;


    protected Vector3 startPoint;


    protected float elapsedTime;


    public override void Init(GameObject attacker, Teams attackerTeam, Vector3 position, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffects)
    {
        base.Init(attacker, attackerTeam, position, damageSource, damageMultiplier, stateEffects);

        direction = transform.forward;
        direction.Normalize();

        startPoint = position;

        if (RandomAngle)
        {
            Angle = Random.Range(0, 360);
        }

        // If the direction is straight up or down, the cross product is zero and normalizing
        // leaves it zero, so the bullet flies straight.
        axisOffset = Quaternion.AngleAxis(Angle, direction) * Vector3.Cross(Vector3.up, direction);
        axisOffset.Normalize();
    }


    public override void FixedUpdate()
    {
        var newPosition = startPoint + direction * Speed * elapsedTime;
        // With Frequency 2 and Amplitude 4, at 0.25 seconds the offset is sin(0.5) × 4 ≈ 1.92
        // units.
        newPosition += axisOffset * Mathf.Sin(elapsedTime * Frequency) * Amplitude;

        transform.position = newPosition;

        base.FixedUpdate();

        elapsedTime += Time.fixedDeltaTime;
    }
}
