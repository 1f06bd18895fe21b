/*
 * A trigger that sends a Hurt message with fixed damage, impulse and team to every collider
 * entering it, with the direction taken from this object to the hit point.
 */
using Config;
using Lorrevia;

using UnityEngine;

public class HurtScript : MonoBehaviour
{
	public int Damage = 5;

	public float Impulse = 1f;

	public Teams DamageSource = Teams.None;

	private void OnTriggerEnter(Collider obj)
	{
		Vector3 hitPoint = obj.ClosestPointOnBounds(base.transform.position);
		Vector3 hitNormal = hitPoint - base.transform.position;
		obj.gameObject.SendMessageUpwards("Hurt", new DamageStruct(this.DamageSource, this.Damage, hitNormal, hitPoint, this.Impulse, null, EnemyStateEffects.None), SendMessageOptions.DontRequireReceiver);
	}
}
