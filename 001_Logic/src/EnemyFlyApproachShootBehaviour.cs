/*
 * Flies toward the player for a random time, then starts the attack. It stops at MinDistance and
 * hovers higher the farther away it is. StartApproach sets the timer, the duration and the
 * starting angle that UpdateMove uses.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Fly - Approach and Shoot")]
class EnemyFlyApproachShootBehaviour : EnemyMoveAttackBehaviour
{
	private const int NumAttempts = 5;
	
    public float MinDistance = 6.0f;
	public float ApproachTimeMin = 2f;
	public float ApproachTimeMax = 4f;
	public float Inertia = 0.1f;
	public float RotateInertia = 0.1f;
	public float WalkSpeed = 6.0f;
	
	public float NearHeight = 3.0f;
	public float FarDistance = 15.0f;
	public float FarHeight = 8.0f;
	
	private float currentAngle = 0.0f;
	private float currentAngleDamp;

	private float stateStartTime;
	private float approachDuration;

	public override int MoveState
	{
		get
		{
			return 0;
		}
	}
	
	public override void StartMove() {
		StartApproach();
	}
	
	private void StartApproach() {
		stateStartTime = Time.time;
		approachDuration = GameMath.Random.NextFloat(ApproachTimeMin, ApproachTimeMax);
		currentAngle = enemyBehaviour.Direction._XZ().VectorAngle();
	}

	/// <summary>
	/// Approaches the player at WalkSpeed until MinDistance, flying NearHeight above it when near
	/// and up to FarHeight at FarDistance, facing it; prepares once approachDuration is over.
	/// </summary>
	public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction) {
		if(StateTime(stateStartTime) >= approachDuration) {
			StartPrepare();
			return;
		}
		Vector3 toPlayer = player.transform.position - transform.position;
		Vector2 flat = toPlayer._XZ();
		// Inside MinDistance the horizontal target is zero, so the enemy hovers in place.
		Vector2 speed = flat.magnitude > MinDistance ? flat.normalized * WalkSpeed : Vector2.zero;
		// Adding toPlayer.y makes this the height gap to close, not an absolute height. Beyond
		// FarDistance the clamped Lerp holds FarHeight.
		float height = toPlayer.y + Mathf.Lerp(NearHeight, FarHeight, flat.magnitude / FarDistance);
		// Dividing the gap by Inertia turns it into a speed: a 2 unit gap with Inertia 0.1 asks
		// for 20 upward.
		moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(speed.x, height / Inertia, speed.y), ref moveSpeedDamp, Inertia);
		direction = Turn(ref currentAngle, ref currentAngleDamp, flat, RotateInertia);
	}
	
	private void StartPrepare() {
		StartAttack();
	}
}
