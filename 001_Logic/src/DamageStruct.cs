/*
 * Carries one hit's values; the constructor copies each argument into its field, and the shown
 * receivers, enemies and breakables, ignore any hit whose Team is Enemy.
 */
using UnityEngine;

/// <summary>
/// One hit, sent with SendMessageUpwards("Hurt", ...).
/// </summary>
public struct DamageStruct
{
	public Teams Team;
	public float Damage;
	public Vector3 DamageDirection;
	public Vector3 Position;
	public float Impulse;
	public IDamageSource Source;
	public EnemyStateEffects StateEffect;

	public DamageStruct(Teams team, float damage, Vector3 damageDirection, Vector3 position, float impulse, IDamageSource source, EnemyStateEffects stateEffect)
	{
		Team = team;
		Damage = damage;
		DamageDirection = damageDirection;
		Position = position;
		Impulse = impulse;
		Source = source;
		StateEffect = stateEffect;
	}
}
