using UnityEngine;

/// <summary>
/// Camera path through the FlythoughWaypoint children, ordered by their Time: a transform is
/// placed between the two waypoints around a time, blending position and orientation.
/// </summary>
public class FlythoughController : MonoBehaviour
{
	private FlythoughWaypoint[] waypoints;

	private void Awake()
	{
		CollectWaypoints();
	}

	private void CollectWaypoints()
	{
		waypoints = GetComponentsInChildren<FlythoughWaypoint>();
		System.Array.Sort(waypoints, (a, b) => a.Time.CompareTo(b.Time));
	}

	/// <summary>
	/// Before the first waypoint and after the last one the target stays on that waypoint.
	/// </summary>
	public void UpdateTransformAtTime(Transform target, float time)
	{
		if (waypoints == null)
			CollectWaypoints();
		if (waypoints.Length == 0)
			return;

		int next = 0;
		while (next < waypoints.Length && waypoints[next].Time <= time)
			next++;

		FlythoughWaypoint from = waypoints[Mathf.Max(0, next - 1)];
		FlythoughWaypoint to = waypoints[Mathf.Min(waypoints.Length - 1, next)];
		float t = to.Time > from.Time ? Mathf.Clamp01((time - from.Time) / (to.Time - from.Time)) : 0f;

		target.position = Vector3.Lerp(from.CurrentPosition, to.CurrentPosition, t);
		target.rotation = Quaternion.Slerp(Quaternion.LookRotation(from.Forward, from.Up), Quaternion.LookRotation(to.Forward, to.Up), t);
	}

	public void DrawGizmoStuff()
	{
		CollectWaypoints();
		foreach (FlythoughWaypoint waypoint in waypoints)
		{
			Gizmos.DrawWireSphere(waypoint.CurrentPosition, 0.3f);
		}
	}
}
