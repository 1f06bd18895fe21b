/*
 * In LateUpdate, after this frame's movement, turns to face the target's position, using the
 * parent's up when parented. ContextMenu also lets it run from the Inspector.
 */
using UnityEngine;

class LookAtTransformBehaviour : MonoBehaviour {

	public Transform targetTransform;

	[ContextMenu("Execute")]
	void LateUpdate ()
	{
		if (targetTransform != null)
		{
			if (transform.parent != null)
				transform.LookAt(targetTransform.position, transform.parent.up);
			else
				transform.LookAt(targetTransform.position);
		}
	}
}
