/*
 * Each physics step, rotates a flying bullet's velocity toward a target chosen afresh, then hands
 * it to the base step to move. Only the heading changes; the speed is reset to Speed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bullet that turns towards its target at TurnSpeed degrees per second: the nearest living enemy
/// for the player's team, the player for the others. Without a target it turns to the aimed
/// direction.
/// </summary>
[AddComponentMenu("RogueFPS/Projectiles/Homing Projectile")]
public class HomingScript : BulletScript
{
	public float TurnSpeed = 180f;
	public float SeekRange = 30f;

	private Vector3 aimDirection;

	public void Init(GameObject attacker, Teams attackerTeam, Vector3 origin, Quaternion direction, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		Init(attacker, attackerTeam, origin, damageSource, damageMultiplier, stateEffect);
		// The facing becomes a unit forward vector, the heading used when no target is found.
		aimDirection = direction * Vector3.forward;
	}

	public override void FixedUpdate()
	{
		// A stopped bullet is skipped, since a zero velocity has no heading to turn.
		if (!exploded && currentSpeed.sqrMagnitude > 0f)
		{
			Vector3 wanted = aimDirection;
			Transform target = FindTarget();
			if (target != null)
			{
				wanted = target.position - transform.position;
			}

			if (wanted.sqrMagnitude > 0f)
			{
				// At TurnSpeed 180 and a 0.02 s step, the heading turns at most 3.6 degrees per
				// step.
				Quaternion turned = Quaternion.RotateTowards(Quaternion.LookRotation(currentSpeed), Quaternion.LookRotation(wanted), TurnSpeed * Time.fixedDeltaTime);
				currentSpeed = turned * Vector3.forward * Speed;
			}
		}

		base.FixedUpdate();
	}

	private Transform FindTarget()
	{
		if (!StageScript.HasInstance)
			return null;

		if (attackerTeam != Teams.Player)
		{
			PlayerMoveScript player = StageScript.Instance.PlayerMove;
			return player != null ? player.AttackTarget.transform : null;
		}

		List<GameObject> enemies = StageScript.Instance.EnemiesAlive;
		if (enemies == null)
			return null;

		Transform best = null;
		// Starting at SeekRange means enemies at or beyond that distance are never picked; with
		// none closer, null is returned.
		float bestDistance = SeekRange;
		foreach (GameObject enemy in enemies)
		{
			if (enemy == null)
				continue;
			float distance = Vector3.Distance(enemy.transform.position, transform.position);
			if (distance < bestDistance)
			{
				best = enemy.transform;
				bestDistance = distance;
			}
		}
		return best;
	}
}
