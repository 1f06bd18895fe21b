using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies out along its forward direction for Range, then heads back to its return point. It passes
/// through targets, hurting each one once per leg; level geometry turns it back early.
/// </summary>
[AddComponentMenu("RogueFPS/Projectiles/Boomerang Projectile")]
public class BoomerangScript : ProjectileScript
{
	public float Range = 10f;

	private Vector3 returnPoint;
	private Vector3 outDirection;
	private float travelled;
	private bool returning;
	private List<GameObject> hurtTargets = new List<GameObject>();

	public void Init(GameObject attacker, Teams attackerTeam, Vector3 origin, Quaternion returnDirection, Vector3 returnPoint, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		Init(attacker, attackerTeam, origin, damageSource, damageMultiplier, stateEffect);

		// The return direction only mirrors the launch spread; the way back aims at returnPoint.
		this.returnPoint = returnPoint;
		outDirection = transform.forward;
		travelled = 0;
		returning = false;
		hurtTargets.Clear();
	}

	public override void FixedUpdate()
	{
		if (!exploded)
		{
			float step = Speed * Time.fixedDeltaTime;

			if (!returning)
			{
				transform.position += outDirection * step;
				travelled += step;
				if (travelled >= Range)
				{
					Turn();
				}
			}
			else
			{
				Vector3 toReturn = returnPoint - transform.position;
				if (toReturn.magnitude <= step)
				{
					Explode(returnPoint);
				}
				else
				{
					transform.position += toReturn.normalized * step;
				}
			}
		}

		base.FixedUpdate();
	}

	private void Turn()
	{
		returning = true;
		travelled = 0;
		hurtTargets.Clear();
	}

	protected override bool TriggerEnter(Collider obj, Vector3 position)
	{
		if (obj.gameObject.layer == GameGlobals.LayerLevel)
		{
			if (returning)
			{
				Explode(position);
			}
			else
			{
				Turn();
			}
			return true;
		}

		if (!CanHurt(obj) || hurtTargets.Contains(obj.gameObject))
			return false;

		hurtTargets.Add(obj.gameObject);
		Hurt(obj, position);
		return true;
	}
}
