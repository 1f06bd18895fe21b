/*
 * Extends the explosion: after the base damage, it spawns Count fragment projectiles around the
 * centre, each inheriting the team, source, multiplier and state effect.
 */
using Config;
using System;
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class HurtFragmentsExplosionScript : HurtExplosionScript
{
	public GameObject Fragment;

	public int Count = 1;

	public bool OnlyUpDirection;

	public float Offset = 0.05f;

	public float YOffset;

	public float MaxY = 1f;

	public bool UniformFragments;

	private void OnDrawGizmosSelected()
	{
		Gizmos.matrix = base.transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(Vector3.zero, this.FullDamageRadius);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(Vector3.zero, this.SphereRadius);
	}

	public override void Init(Teams attackerTeam, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		base.Init(attackerTeam, damageSource, damageMultiplier, stateEffect);
		for (int i = 0; i < this.Count; i++)
		{
			float radians;
			// UniformFragments spreads the angles evenly, so Count 4 gives 0, π/2, π and 3π/2;
			// otherwise each angle is random.
			if (this.UniformFragments)
			{
				radians = (float)i / this.Count * 2f * Mathf.PI;
			}
			else
			{
				radians = GameMath.RandomAngle();
			}
			Vector2 flatDirection = GameMath.VectorFromAngle(radians);
			// The angle's 2D vector becomes horizontal x and z. Height is random in [-MaxY, MaxY],
			// or in [0, MaxY] when OnlyUpDirection, and the result is normalized.
			Vector3 direction = new Vector3(flatDirection.x, GameMath.Random.NextFloat((!this.OnlyUpDirection) ? (-this.MaxY) : 0f, this.MaxY), flatDirection.y);
			direction = direction.normalized;
			// Each fragment starts Offset out along its direction and YOffset up, facing that
			// direction.
			Vector3 spawnPosition = base.transform.position + direction * this.Offset + Vector3.up * this.YOffset;
			GameObject fragment = UnityEngine.Object.Instantiate(this.Fragment, spawnPosition, Quaternion.LookRotation(direction)) as GameObject;
			ProjectileScript projectile = fragment.GetComponent<ProjectileScript>();
			projectile.Init(null, attackerTeam, spawnPosition, damageSource, damageMultiplier, stateEffect);
		}
	}
}
