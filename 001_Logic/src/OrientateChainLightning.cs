/*
 * Draws one segment of a chain-lightning effect. Each instance listens to every chain-lightning
 * attack on the owning weapon and reacts only to the hop whose index equals Index. On that hop it
 * stretches and aims itself from the hop's origin to its target. Update then keeps re-aiming it at
 * enemy collider centers until Time seconds have passed, and then hides it.
 */
using System;
using UnityEngine;

public class OrientateChainLightning : MonoBehaviour {
	/// <summary>
	/// Which hop of the chain this segment draws. Hop 0 stays where it was placed and only turns
	/// and stretches; later hops move to their origin point.
	/// </summary>
	public int Index;
	public bool ScaleToTarget = true;
	/// <summary>
	/// Seconds the segment stays visible after each hit. It shadows UnityEngine.Time, which is why
	/// that class is written out in full in this class.
	/// </summary>
	public float Time = 0.25f;
	Vector3 initialLocalPosition;
	BoxCollider sourceCollider;
	BoxCollider targetCollider;
	Vector3 origin;
	Vector3 target;
	float enableTime;

	// Use this for initialization
	void Start () {	
		var weapon = NGUITools.FindInParents<WeaponScript> (transform);
		ChainLightningRayAttack[] ra = weapon.GetComponents<ChainLightningRayAttack>();

		initialLocalPosition = transform.localPosition; 
		foreach (var att in ra) {
			att.OnAttackTarget += ra_OnAttackTarget;
			att.OnNotHit += ra_OnNotHit;
		}
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward); 
		// Starts hidden. The event subscriptions above remain, so a later hit for this index can
		// show it again.
		gameObject.SetActive(false);
	}

	private void ra_OnAttackTarget(int index, Vector3 origin, Vector3 target, BoxCollider sourceCollider, BoxCollider targetCollider) {
		if (index != Index) {
			return;
		}
		gameObject.SetActive(true);
		enableTime = UnityEngine.Time.time;
		if (Index != 0) {
			this.origin = origin;
		}
		else {
			this.origin = transform.position; 
		}
		this.targetCollider = targetCollider; 
		this.target = target; 
		this.sourceCollider = sourceCollider;
		Vector3 direction = target - origin;
		if (Index != 0) {
			transform.position = origin; 
		}


		if (ScaleToTarget) {
			// Stretches local z to the hop distance, so a mesh one unit long along z spans the
			// hop: origin (0,0,0) and target (0,0,5) give a z scale of 5.
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, direction.magnitude);
		}

		direction.Normalize();
		transform.rotation = Quaternion.LookRotation(direction);
	}

	private void ra_OnNotHit(int index) {
		if (index != Index) {
			return;
		}
		gameObject.SetActive(false);
	}

	void Update() {
		// Update runs only while the object is active, so this timer counts from the latest hit.
		if (UnityEngine.Time.time - enableTime > Time) {
			gameObject.SetActive(false);
			return;
		}

		Vector3 startPos;
		if (Index == 0) {
			startPos = transform.position;
		} else {
			startPos = origin;
			// Only colliders that carry EnemyBehaviour are followed by their world-space center;
			// otherwise the points stored at hit time are kept.
			if (sourceCollider != null && sourceCollider.GetComponent<EnemyBehaviour>() != null) { 
				startPos = sourceCollider.transform.TransformPoint(sourceCollider.center);
			}
		}


		Vector3 endPos = target;
		if (targetCollider != null && targetCollider.GetComponent<EnemyBehaviour>() != null) {
			endPos = targetCollider.transform.TransformPoint(targetCollider.center);
		}


		Vector3 direction = endPos - startPos; // centers
		if (ScaleToTarget) {
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, direction.magnitude);
		}

		if (Index != 0) {
			transform.position = startPos;
		}

		direction.Normalize();
		transform.rotation = Quaternion.LookRotation(direction);
	}
}
