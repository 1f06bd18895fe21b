/*
 * Flies in a random direction for a random time at a bobbing height above the ground, then
 * attacks. StartMove picks the direction and may shorten the time so the path stops at the first
 * wall; UpdateMove flies it.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Fly - Wander and Shoot")]
class EnemyFlyWanderShootBehaviour : EnemyMoveAttackBehaviour
{
	private const int NumAttempts = 5;

	public float WanderTimeMin = 2f;
	public float WanderTimeMax = 4f;

	public float Inertia = 0.1f;
	public float RotateInertia = 0.1f;
	
	public float WalkSpeed = 6.0f;
	
	public float FlyHeight = 5f;
    public float FlyVariation = 2f;
    public float FlyVariationFrequency = 0.5f;
	
	public float RaycastPeriod = 0.5f;
	
	private float currentAngle = 0.0f;
	private float currentAngleDamp;

	private Vector2 wanderDirection;

	private float stateStartTime;

	private float wanderDuration;

	private float groundHeight;
	private float lastRaycast;
	private float time;
	
	public override int MoveState
	{
		get
		{
			return 0;
		}
	}
		
		public override void StartMove() {
			stateStartTime = Time.time;
			wanderDuration = GameMath.Random.NextFloat(WanderTimeMin, WanderTimeMax);
			for(int i = 0; i < NumAttempts; i++) {
				wanderDirection = GameMath.VectorFromAngle(GameMath.RandomAngle());
				RaycastHit hit;
				// The ray starts 1 unit above the enemy, checks only the level layer and reaches
				// the full planned distance; no hit keeps the direction.
				if(Physics.Raycast(new Ray(transform.position + new Vector3(0, 1, 0), new Vector3(wanderDirection.x, 0, wanderDirection.y)), out hit, wanderDuration * WalkSpeed, 1 << GameGlobals.LayerLevel)) {
						// With WalkSpeed 6 and WanderTimeMin 2, a wall at 15 gives 2.5 s and is
						// kept, while one at 9 gives 1.5 s and another direction is tried. After
						// five failures, the last direction is kept with its full random duration.
						float dist = (hit.distance / WalkSpeed);
						if(dist >= WanderTimeMin) {
								wanderDuration = dist;
								break;
						}
				} else
						break;
			}
			currentAngle = enemyBehaviour.Direction._XZ().VectorAngle();
		}

		/// <summary>
		/// Wanders along wanderDirection at WalkSpeed, FlyHeight above the ground give or take
		/// FlyVariation, facing its way; attacks once wanderDuration is over.
		/// </summary>
		public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction) {
			if(StateTime(stateStartTime) >= wanderDuration) {
				StartAttack();
				return;
			}
			time += Time.deltaTime;
			float height = GroundHeight(ref groundHeight, ref lastRaycast, RaycastPeriod) + FlyHeight + Mathf.Sin(time * FlyVariationFrequency) * FlyVariation;
			// The height gap divided by Inertia is the vertical target speed.
			moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(wanderDirection.x * WalkSpeed, (height - transform.position.y) / Inertia, wanderDirection.y * WalkSpeed), ref moveSpeedDamp, Inertia);
			direction = Turn(ref currentAngle, ref currentAngleDamp, wanderDirection, RotateInertia);
		}
}
