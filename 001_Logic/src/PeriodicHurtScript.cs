using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hurts whatever stays inside its trigger, once every Interval seconds per target, while the
/// component is enabled (traps switch it on and off).
/// </summary>
public class PeriodicHurtScript : MonoBehaviour
{
	public int Damage = 5;
	public float Interval = 0.5f;
	public float Impulse = 0f;
	public Teams DamageSource = Teams.None;
	public EnemyStateEffects StateEffect = EnemyStateEffects.None;

	private Dictionary<GameObject, float> lastHurt = new Dictionary<GameObject, float>();

	void OnDisable()
	{
		lastHurt.Clear();
	}

	void OnTriggerStay(Collider obj)
	{
		if (!enabled)
			return;

		GameObject target = obj.gameObject;
		float last;
		if (lastHurt.TryGetValue(target, out last) && Time.time - last < Interval)
			return;
		lastHurt[target] = Time.time;

		Vector3 point = obj.ClosestPointOnBounds(transform.position);
		Vector3 direction = point - transform.position;
		target.SendMessageUpwards("Hurt", new DamageStruct(DamageSource, Damage, direction.normalized, point, Impulse, null, StateEffect), SendMessageOptions.DontRequireReceiver);
	}
}
