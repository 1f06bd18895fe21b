/*
 * Throws a detached physics object in a random horizontal direction with spin, and plays its sound
 * at a slightly random pitch. It removes the object once it is off screen and is either asleep or
 * older than MaxVisibleTime seconds.
 */
using System;
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

public class PhysicThrowScript : MonoBehaviour {
	public float Strength = 70f;
	public bool DisappearOnSleep = true;
	
	//local
	float startTime;
	Vector3 force;
	Vector3 torque;
	private const float MaxVisibleTime = 4f;
	bool isInvisible;
	
	
	void Awake() {
		float angle = GameMath.RandomAngle();
		// The upward part equals the horizontal length before normalizing, so the throw leaves at
		// 45 degrees.
		force = new Vector3(Mathf.Sin(angle), 1, Mathf.Cos(angle));
		force.Normalize();
		force *= Mathf.Abs(Strength);
		torque = Vector3.Cross(force, Vector3.up);
	}

	// Use this for initialization
	void Start () {
		transform.parent = null;
		rigidbody.AddForce(force, ForceMode.Impulse);
		rigidbody.AddRelativeTorque(torque, ForceMode.Impulse);
		startTime = Time.time;
		if (audio != null) {
			audio.pitch = GameMath.Random.NextFloat(0.9f, 1.15f);
			audio.Play();
		}
	}
	
	void OnBecameVisible() {
		isInvisible = false;
	}
	
	void Update() {
		// Unity reports becoming invisible once, so while the object is hidden the check is
		// repeated every frame until the body sleeps or time runs out.
		if (isInvisible) {
			OnBecameInvisible();
		}
	}
	
	void OnBecameInvisible() {
		isInvisible = true;
		if (rigidbody == null) {
			return;
		}
		if (DisappearOnSleep) {
			if(rigidbody.IsSleeping() || (Time.time - startTime > MaxVisibleTime)) {
				Destroy(gameObject);
			}
		}
	}
}
