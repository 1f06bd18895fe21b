/*
 * Init fixes the launch velocity from the forward direction; each FixedUpdate, until exploded,
 * adds the accumulated gravity speed, moves by the sum and faces along it before the base step
 * runs.
 */
using UnityEngine;

/// <summary>
/// Flies straight along its forward direction at Speed, pulled down by Gravity.
/// </summary>
[AddComponentMenu("RogueFPS/Projectiles/Bullet Projectile")]
public class BulletScript : ProjectileScript
{
	public float Gravity = 0f;

	protected Vector3 currentSpeed;
	protected Vector3 gravitySpeed;

	public override void Init(GameObject attacker, Teams attackerTeam, Vector3 position, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffects)
	{
		base.Init(attacker, attackerTeam, position, damageSource, damageMultiplier, stateEffects);

		currentSpeed = transform.forward * Speed;
		gravitySpeed = Vector3.zero;
	}

	public override void FixedUpdate()
	{
		if (!exploded)
		{
			// Kept apart from currentSpeed, so with Gravity 0 the launch velocity never changes.
			gravitySpeed += Vector3.down * Gravity * Time.fixedDeltaTime;
			Vector3 velocity = currentSpeed + gravitySpeed;
			transform.position += velocity * Time.fixedDeltaTime;
			// LookRotation needs a non-zero vector.
			if (velocity.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(velocity);
			}
		}

		base.FixedUpdate();
	}
}
