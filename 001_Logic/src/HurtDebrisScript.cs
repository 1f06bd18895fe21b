/*
 * A trigger that sends a fixed Hurt message to whatever it touches, but only while its parent
 * rigidbody is moving.
 */
using Config;
using Lorrevia;
using Lorrevia.Utils;
using UnityEngine;

public class HurtDebrisScript : MonoBehaviour
{
	private Rigidbody rigidBody;

	public int Damage = 5;

	public float Impulse = 1f;

	public Teams DamageSource = Teams.None;

	private void Awake()
	{
		this.rigidBody = SceneUtils.GetComponentInParent<Rigidbody>(base.gameObject);
	}

	private void OnTriggerEnter(Collider obj)
	{
		// Sleeping or slow debris does no harm: a sqrMagnitude of 1 means a speed of 1, so only
		// faster hits count.
		if (this.rigidBody.IsSleeping() || this.rigidBody.velocity.sqrMagnitude <= 1f)
		{
			return;
		}
		Vector3 hitPoint = obj.ClosestPointOnBounds(base.transform.position);
		Vector3 hitNormal = hitPoint - base.transform.position;
		obj.gameObject.SendMessageUpwards("Hurt", new DamageStruct(this.DamageSource, this.Damage, hitNormal, hitPoint, this.Impulse, null, EnemyStateEffects.None), SendMessageOptions.DontRequireReceiver);
	}
}
