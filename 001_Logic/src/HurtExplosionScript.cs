/*
 * Explosion damage, applied once in Init. Every character or breakable projectile collider in the
 * sphere gets a Hurt message scaled by distance, team and multiplier, unless level geometry blocks
 * the line to it. The player is also sent a Tremble message when close enough.
 */
using Config;
using System;
using System.Collections.Generic;
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class HurtExplosionScript : MonoBehaviour
{
	[Range(0f, 1f)]
	public float FriendlyFireDamageFactor;

	public float MaxDamage = 5f;

	[Range(0f, 1f)]
	public float MinDamagePercent = 0.3f;

	[Range(0f, 15f)]
	public float FullDamageRadius = 0.25f;

	[Range(0f, 10f)]
	public float Impulse = 1f;

	[Range(0f, 20f)]
	public float SphereRadius = 1f;

	private void OnDrawGizmosSelected()
	{
		Gizmos.matrix = base.transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(Vector3.zero, this.FullDamageRadius);
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(Vector3.zero, this.SphereRadius);
	}

	public virtual void Init(Teams attackerTeam, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect)
	{
		Collider[] hits = Physics.OverlapSphere(base.transform.position, this.SphereRadius, 1 << GameGlobals.LayerCharacter | 1 << GameGlobals.LayerBreakableProjectile);
		foreach (Collider collider in hits)
		{
			Teams hitTeam = Teams.None;
			if (collider.CompareTag(GameGlobals.TagPlayer))
			{
				hitTeam = Teams.Player;
			}
			else if (collider.CompareTag(GameGlobals.TagEnemy))
			{
				hitTeam = Teams.Enemy;
			}
			Vector3 closestPoint = collider.ClosestPointOnBounds(base.transform.position);
			Vector3 toHit = closestPoint - base.transform.position;
			float distance = toHit.magnitude;
			float damage;
			// Damage is full inside FullDamageRadius and falls linearly to
			// MaxDamage*MinDamagePercent at SphereRadius, measured to the collider's closest bound
			// point. With 5, 0.3, 0.25 and 1, a hit at 0.625 gives a=0.5 and 3.25 damage. If
			// SphereRadius is not larger than FullDamageRadius, every hit takes full damage.
			if (this.SphereRadius - this.FullDamageRadius > 0f)
			{
				float a = (distance - this.FullDamageRadius) / (this.SphereRadius - this.FullDamageRadius);
				float b = this.MaxDamage * this.MinDamagePercent;
				damage = Mathf.Lerp(this.MaxDamage, b, Mathf.Clamp01(a));
			}
			else
			{
				damage = this.MaxDamage;
			}
			Teams damageTeam = attackerTeam;
			// Same-team hits are scaled by FriendlyFireDamageFactor, so 0 disables them, and are
			// sent with no team.
			if (hitTeam != Teams.None && attackerTeam == hitTeam)
			{
				damage *= this.FriendlyFireDamageFactor;
				damageTeam = Teams.None;
			}
			damage *= damageMultiplier;
			if (damage > 0f && !Physics.Raycast(base.transform.position, toHit, distance, 1 << GameGlobals.LayerLevel))
			{
				collider.gameObject.SendMessageUpwards("Hurt", new DamageStruct(damageTeam, damage, toHit.normalized, closestPoint, this.Impulse, damageSource, stateEffect), SendMessageOptions.DontRequireReceiver);
			}
		}
		// Tremble power falls off linearly to 0 at SphereRadius+8: with radius 1, a player 4 away
		// gets 5 of 9.
		float trembleRange = this.SphereRadius + 8f;
		Vector3 playerToExplosion = base.transform.position - StageScript.Instance.Player.transform.position;
		if (playerToExplosion.magnitude < trembleRange)
		{
			float tremblePower = trembleRange - playerToExplosion.magnitude;
			StageScript.Instance.Player.SendMessageUpwards("Tremble", new KeyValuePair<float, float>(tremblePower, trembleRange), SendMessageOptions.DontRequireReceiver);
		}
	}
}
