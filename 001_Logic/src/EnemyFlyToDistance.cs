/*
 * Flies toward the player until within AttackDistance, or sometimes backs away when it is already
 * that close, then attacks. StartMove picks the direction, the movingBack flag and the random
 * duration. UpdateMove flies at a bobbing height above the ground and attacks when time runs out
 * or, while approaching, on reaching AttackDistance.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Fly to distance")]
class EnemyFlyToDistance : EnemyMoveAttackBehaviour
{
	private EnemyPathfindingData pathfindingData;
	
        public float Speed = 4;
        public float AttackDistance = 5;

        public float MoveDurationMin = 1.0f;
        public float MoveDurationMax = 2.0f;

        public float Inertia = 0.1f;
        public float RotateInertia = 0.1f;
		
		public float FlyHeight = 5f;
        public float FlyVariation = 2;
        public float FlyVariationFrequency = 0.5f;
		
		public float RaycastPeriod = 0.5f;
		
		public bool KeepAttackDistance;
		public float KeepAttackDistanceChance = 0.3f;
		public float PathfindingDistance = 20;

        private Vector2 moveDirection;
		/// <summary>
		/// Set only when backing off. It turns off the distance check in UpdateMove and makes the
		/// enemy face the player.
		/// </summary>
		private bool movingBack;
        private float moveDuration;
        protected float stateStartTime;

        private float currentAngle = 0;
        private float currentAngleDamp;

        private float groundHeight;
        private float lastRaycast;
        private float time;

        public override int MoveState
        {
                get { return 0; }
        }
		
	private void OnDrawGizmosSelected()
	{
		if(pathfindingData != null)
			pathfindingData.DrawDebug();
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		pathfindingData = new EnemyPathfindingData(GetComponent<EnemyBehaviour>());
        pathfindingData.ClimbHeight = (FlyHeight + FlyVariation) * 2;
	}

        public override void StartMove()
        {
                Vector3 toPlayer = player.transform.position - transform.position;
				
				moveDuration = GameMath.Random.NextFloat(MoveDurationMin, MoveDurationMax);
                toPlayer.y = 0;
					// Cleared on every start so an earlier back-off does not carry over.
					movingBack = false;
                if(toPlayer.magnitude <= AttackDistance) {
					
					// Already close: with KeepAttackDistance set, a RollDice at
					// KeepAttackDistanceChance decides between flying straight away from the
					// player and attacking at once.
					if(KeepAttackDistance && GameMath.Random.RollDice(KeepAttackDistanceChance)) {
						stateStartTime = Time.time;
						moveDirection = -toPlayer._XZ().normalized;
						movingBack = true;
					} else
						PrepareAttack();
                } else {
					stateStartTime = Time.time;
					
					// The ground distance chooses a straight line inside PathfindingDistance and
					// pathfinding beyond it.
					if(toPlayer.magnitude < PathfindingDistance) {
						moveDirection = toPlayer._XZ().normalized;
					} else {
						moveDirection = pathfindingData.MoveTowards(transform.position, player.transform.position);
					}
				}
                currentAngle = enemyBehaviour.Direction._XZ().VectorAngle();
        }

        /// <summary>
        /// Flies along moveDirection at Speed, FlyHeight above the ground give or take
        /// FlyVariation, facing the player while it backs off; attacks when moveDuration is over or,
        /// approaching, once within AttackDistance.
        /// </summary>
        public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
        {
                // Backing off ends only on time, because the enemy starts inside AttackDistance
                // and the distance test would stop it at once.
                if(StateTime(stateStartTime) >= moveDuration || (!movingBack && (player.transform.position - transform.position)._XZ().magnitude <= AttackDistance)) {
                        PrepareAttack();
                        return;
                }
                time += Time.deltaTime;
                // The target height is FlyHeight above the ground, give or take FlyVariation: 3 to
                // 7 with the defaults.
                float height = GroundHeight(ref groundHeight, ref lastRaycast, RaycastPeriod) + FlyHeight + Mathf.Sin(time * FlyVariationFrequency) * FlyVariation;
                // The height gap divided by Inertia is the vertical target speed, so a 1 unit gap
                // asks for 10 with Inertia 0.1.
                moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(moveDirection.x * Speed, (height - transform.position.y) / Inertia, moveDirection.y * Speed), ref moveSpeedDamp, Inertia);
                direction = Turn(ref currentAngle, ref currentAngleDamp, movingBack ? -moveDirection : moveDirection, RotateInertia);
        }

        protected virtual void PrepareAttack()
        {
                StartAttack();
        }
}
