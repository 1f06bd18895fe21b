using UnityEngine;
using Lorrevia.Utils;

/// <summary>
/// Steering for an enemy: heads straight for the target unless level geometry blocks the way,
/// then tries directions turned up to 90 degrees to either side. An obstacle lower than
/// ClimbHeight does not block.
/// </summary>
public class EnemyPathfindingData
{
	private static readonly float[] TurnAngles = { 0f, 45f, -45f, 90f, -90f };

	public float ClimbHeight = 1f;

	private EnemyBehaviour enemy;
	private Vector3 lastFrom;
	private Vector3 lastDirection;

	public EnemyPathfindingData(EnemyBehaviour enemy)
	{
		this.enemy = enemy;
	}

	/// <summary>
	/// Returns the direction to move in, on the XZ plane.
	/// </summary>
	public Vector2 MoveTowards(Vector3 from, Vector3 to)
	{
		Vector2 straight = (to - from)._XZ().normalized;
		BoxCollider box = enemy.collider as BoxCollider;
		float lookAhead = 1f + (box != null ? Mathf.Max(box.size.x, box.size.z) : 1f);

		Vector2 result = straight;
		foreach (float angle in TurnAngles)
		{
			Vector3 dir = Quaternion.Euler(0, angle, 0) * new Vector3(straight.x, 0, straight.y);
			if (!Blocked(from, dir, lookAhead))
			{
				result = new Vector2(dir.x, dir.z);
				break;
			}
		}

		lastFrom = from;
		lastDirection = new Vector3(result.x, 0, result.y) * lookAhead;
		return result;
	}

	private bool Blocked(Vector3 from, Vector3 dir, float distance)
	{
		int mask = 1 << GameGlobals.LayerLevel;
		return Physics.Raycast(from + new Vector3(0, 0.5f, 0), dir, distance, mask)
			&& Physics.Raycast(from + new Vector3(0, ClimbHeight, 0), dir, distance, mask);
	}

	public void DrawDebug()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawLine(lastFrom, lastFrom + lastDirection);
	}
}
