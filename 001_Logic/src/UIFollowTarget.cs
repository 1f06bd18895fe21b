using UnityEngine;

/// <summary>
/// Keeps its UI object over a target in the world: the target is projected through the game
/// camera onto the screen of its UI root. Behind the camera the object is shrunk away.
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		Camera gameCamera = Camera.main;
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (target == null || gameCamera == null || root == null) return;

		Vector3 p = gameCamera.transform.InverseTransformPoint(target.position);
		transform.localScale = p.z > 0f ? Vector3.one : Vector3.zero;
		if (p.z <= 0f) return;

		// The root's screen is activeHeight units high, centred on the root.
		float scale = root.activeHeight * 0.5f / (Mathf.Tan(gameCamera.fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z);
		transform.position = root.transform.TransformPoint(new Vector3(p.x * scale, p.y * scale, 0f));
	}
}
