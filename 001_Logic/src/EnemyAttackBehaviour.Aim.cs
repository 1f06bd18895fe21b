using UnityEngine;

public abstract partial class EnemyAttackBehaviour
{
	/// <summary>
	/// Turns the enemy toward the player on the ground plane; RotateInertia smooths the turn.
	/// </summary>
	private void Aim(ref Vector3 direction)
	{
		Vector3 toPlayer = StageScript.Instance.Player.transform.position - transform.position;
		toPlayer.y = 0;
		if (toPlayer.sqrMagnitude < 0.0001f)
			return;

		float target = Mathf.Atan2(toPlayer.x, toPlayer.z) * Mathf.Rad2Deg;
		float angle = target;
		if (RotateInertia > 0f)
		{
			float current = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			angle = Mathf.SmoothDamp(current, current + Mathf.DeltaAngle(current, target), ref currentAngleDamp, RotateInertia);
		}

		direction = Quaternion.Euler(0, angle, 0) * Vector3.forward;
		transform.rotation = Quaternion.LookRotation(direction);
	}
}
