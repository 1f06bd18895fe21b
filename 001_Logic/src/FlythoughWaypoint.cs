/*
 * Marks a point on a flythrough path. It draws a sphere there and, when selected, draws the
 * controller's gizmos plus a view frustum.
 */
using UnityEngine;
using UnityEngine.Rendering;
public class FlythoughWaypoint : MonoBehaviour
{
	public float Time;

	public Vector3 CurrentPosition => base.transform.position;

	public Vector3 Forward => base.transform.forward;

	public Vector3 Up => base.transform.up;

	private void OnDrawGizmos()
	{
		Gizmos.DrawSphere(base.transform.position, 0.2f);
	}

	private void OnDrawGizmosSelected()
	{
		(base.transform.parent.GetComponentInChildren(typeof(FlythoughController)) as FlythoughController).DrawGizmoStuff();
		// Uses the waypoint's local matrix so the 16:9 frustum follows its position and rotation.
		Gizmos.matrix = base.transform.localToWorldMatrix;
		Gizmos.DrawFrustum(Vector3.zero, 20f, 10f, 0.1f, 1.77777779f);
	}
}
