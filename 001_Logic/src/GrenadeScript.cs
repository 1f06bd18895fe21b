using UnityEngine;

/// <summary>
/// A lobbed bullet: launched on the arc that lands on the target point, travelling horizontally at
/// Speed, and exploding on whatever it meets.
/// </summary>
[AddComponentMenu("RogueFPS/Projectiles/Grenade Projectile")]
public class GrenadeScript : BulletScript
{
	public void Init(GameObject attacker, Teams attackerTeam, Vector3 origin, Vector3 target, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		Init(attacker, attackerTeam, origin, damageSource, damageMultiplier, stateEffect);

		Vector3 flat = target - origin;
		flat.y = 0;
		float distance = flat.magnitude;
		float time = Mathf.Max(distance / Speed, 0.1f);

		if (Gravity <= 0f)
		{
			Gravity = -Physics.gravity.y;
		}

		// Vertical launch speed that reaches the target height after the flight time.
		float verticalSpeed = (target.y - origin.y + 0.5f * Gravity * time * time) / time;
		currentSpeed = flat / time + Vector3.up * verticalSpeed;
		gravitySpeed = Vector3.zero;
	}
}
