/*
 * Aims and stretches a lightning ray toward the target of each LightningRayAttack on the owning
 * weapon, or on the parent when no WeaponScript is found above. With a positive AutoDisableTime,
 * the ray starts hidden and hides itself again that many seconds after each hit; otherwise it
 * stays shown.
 */
using System;
using UnityEngine;
using System.Collections;

public class OrientateLightningRay : MonoBehaviour {
	public bool ScaleToTarget = true;
	/// <summary>
	/// Zero or less keeps the ray shown for good and skips hiding it at start.
	/// </summary>
	public float AutoDisableTime = -1f;

	// Use this for initialization
	void Start () {
		GameObject obj = transform.parent != null ? transform.parent.gameObject : null;
		var weapon = NGUITools.FindInParents<WeaponScript> (transform);
		if (weapon != null) {
			obj = weapon.gameObject;
		}
		
		if (obj != null) {
			var ra = obj.GetComponents<LightningRayAttack>();
			foreach (var att in ra) {
				att.OnAttackTarget += ra_OnAttackTarget;
			}
		}

		transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);

		if (AutoDisableTime > 0) {
			gameObject.SetActive(false);
		}
	}

	private void ra_OnAttackTarget(Vector3 target) {
		Vector3 direction = target - transform.position;
		if (ScaleToTarget) {
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, direction.magnitude);
		}

		direction.Normalize();
		transform.rotation = Quaternion.LookRotation(direction);
		gameObject.SetActive(true);
		
		if (AutoDisableTime > 0) {
			StartCoroutine (AutoDisable ());
		}
	}

	IEnumerator AutoDisable() {
		yield return new WaitForSeconds(AutoDisableTime);
		gameObject.SetActive(false);
	}

}
