/*
 * Turns each frame to face a fixed world point, using the parent's up when parented. It skips when
 * within 0.001 units, where the direction is undefined.
 */
using UnityEngine;

class LookAtPointBehaviour : MonoBehaviour {
	
	public Vector3 point;
	
	void Update () {
		if (Vector3.Distance(transform.position, point) <= 0.001f)
			return;
		if (transform.parent != null)
			transform.LookAt(point, transform.parent.up);
		else
			transform.LookAt(point);
	}
}
