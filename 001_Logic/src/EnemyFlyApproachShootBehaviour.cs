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
	
	/// <summary>
	/// Starts by approaching for a random time between ApproachTimeMin and ApproachTimeMax.
	/// </summary>
	public override void StartMove() {
		StartApproach();
	}
	
	private void StartApproach() {
		stateStartTime = Time.time;
		approachDuration = GameMath.Random.NextFloat(ApproachTimeMin, ApproachTimeMax);
	}
	
	/// <summary>
	/// No separate preparation step; attacks immediately.
	/// </summary>
	private void StartPrepare() {
		StartAttack();
	}
}
