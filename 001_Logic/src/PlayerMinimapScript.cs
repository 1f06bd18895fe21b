/*
 * Keeps a minimap marker turned with the parent's heading flattened onto the ground plane, applied
 * on top of its starting local rotation.
 */
using UnityEngine;

class PlayerMinimapScript : MonoBehaviour {
	Quaternion startRotation;
	void Awake() {
		startRotation = transform.localRotation;
	}
	void LateUpdate () {
		var r = transform.parent.forward;
		r.y = 0;
		transform.rotation = Quaternion.LookRotation (r, Vector3.up) * startRotation;
	}
}
