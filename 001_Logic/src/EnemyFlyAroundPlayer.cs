/*
 * Moves a flying enemy around the player between attacks. Near the player it heads for one of two
 * points on a circle of radius Distance around the player; far away it follows pathfinding. After
 * moveDuration it attacks. StartMove picks moveDirection and moveDuration using capsule casts, and
 * UpdateMove flies that way at a bobbing height above the ground.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

class EnemyFlyAroundPlayer : EnemyMoveAttackBehaviour
{
	private EnemyPathfindingData pathfindingData;
	
    public float Speed = 4;
    public float Distance = 5;

    public float MoveDurationMin = 1.0f;
    public float MoveDurationMax = 2.0f;

    public float Inertia = 0.1f;
    public float RotateInertia = 0.1f;

    public bool LookAtPlayer = false;

    public float FlyHeight = 5f;
    public float FlyVariation = 2;
    public float FlyVariationFrequency = 0.5f;
	public float FlyVariationSpeed = 1.0f;

	public float FlyInertia = 0.1f;
	
	public float RaycastPeriod = 0.5f;
	public float PathfindingDistance = 20;

        private Vector2 moveDirection;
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
        // With the defaults 5 and 2, the climb height is 14.
        pathfindingData.ClimbHeight = (FlyHeight + FlyVariation) * 2;
	}

        public override void StartMove()
        {
                Vector3 toPlayer = player.transform.position - transform.position;
				moveDuration = GameMath.Random.NextFloat(MoveDurationMin, MoveDurationMax);
                toPlayer.y = 0;
				
				stateStartTime = Time.time;
				
				// This is a ground-plane distance, because y was set to zero.
				if(toPlayer.magnitude < PathfindingDistance) {
					BoxCollider collider = enemyBehaviour.collider as BoxCollider;
					
					bool successLeft = false;
					bool successRight = false;
					
					moveDuration = GameMath.Random.NextFloat(MoveDurationMin, MoveDurationMax);
					Vector3 bestLeft = Vector3.zero;
					Vector3 bestRight = Vector3.zero;
					// These hold seconds: each side's duration, which is lowered when a cast finds
					// a wall.
					float bestLeftDistance = moveDuration;
					float bestRightDistance = moveDuration;
					Vector2 toPlayer2 = GameMath.Normal(player.transform.position._XZ(), transform.position._XZ());
					for(int i = 0; i < 2; i++) {
						// Side 0 steps back along the GameMath.Normal direction and side 1 steps
						// forward, each by Speed times moveDuration: 6 units with Speed 4 and 1.5
						// s.
						Vector2 posMove = transform.position._XZ() + toPlayer2 * Speed * moveDuration * (i==0 ? -1 : 1);
						
						Vector2 offset = posMove - player.transform.position._XZ();
						// The end of the step is pulled onto the circle of radius Distance around
						// the player, at the enemy's own height.
						offset = GameMath.VectorSetLength(offset, Distance);
						
						Vector3 pos = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z) + new Vector3(offset.x, 0, offset.y);
						
						Vector3 direction = (Vector3.Normalize(pos - transform.position));
						
						RaycastHit hit;
		                // The collider must be a BoxCollider; the capsule spans its height minus
		                // 0.5 at each end.
		                if(Physics.CapsuleCast(transform.position + new Vector3(0,0.5f,0), transform.position + new Vector3(0,collider.size.y-0.5f,0), 0.3f, direction, out hit, moveDuration * Speed, 1 << GameGlobals.LayerLevel | 1 << GameGlobals.LayerDefault)) {
		                        // A hit on a surface facing upward by more than 0.2 ends the loop,
		                        // so that side and any side not yet tried stay unmarked.
		                        if(hit.normal.y > 0.2f)
		                                break;
		
		                        // A wall reached in at least MoveDurationMin seconds shortens that
		                        // side's duration so it stops at the wall. For example, a hit at 5
		                        // with Speed 4 gives 1.25 s when MoveDurationMin is 1. A closer
		                        // wall skips the side.
		                        float dist = (hit.distance / Speed);
		                        if(dist >= MoveDurationMin) {
									if(i == 0)
										bestLeftDistance = dist;
									else
										bestRightDistance = dist;
		                                // A shortened but usable path is kept with its reduced
		                                // duration.
								} else
									continue;
		                } 
							if(i == 0) {
								successLeft = true;
								bestLeft = direction;
							} else {
								successRight = true;
								bestRight = direction;
							}
					}
					
					// With no usable side, it goes straight to the attack.
					if(!successLeft && !successRight) {
						PrepareAttack();
					} else {
						
						bool useRight = false;
						// If both sides are usable, a coin flip picks one; if only one is, that
						// side is used.
						if(successLeft && successRight)
							useRight = GameMath.Random.NextBool();
						else if(successRight)
							useRight = true;
						
						moveDirection = useRight ? bestRight._XZ() : bestLeft._XZ();
						moveDuration = useRight ? bestRightDistance : bestLeftDistance;
					}
				} else {
					// Far away, moveDuration keeps its random value and only the direction comes
					// from pathfinding.
					moveDirection = pathfindingData.MoveTowards(transform.position, player.transform.position);
				}
                currentAngle = enemyBehaviour.Direction._XZ().VectorAngle();
        }

        /// <summary>
        /// Flies along moveDirection at Speed for moveDuration, FlyHeight above the ground give or
        /// take FlyVariation, facing its way or the player; then attacks.
        /// </summary>
        public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
        {
                if(StateTime(stateStartTime) >= moveDuration) {
                        PrepareAttack();
                        return;
                }
                // FlyVariationSpeed scales the clock that drives the bobbing.
                time += Time.deltaTime * FlyVariationSpeed;
                // The target height swings between FlyHeight minus and plus FlyVariation above the
                // ground, 3 to 7 with the defaults.
                float height = GroundHeight(ref groundHeight, ref lastRaycast, RaycastPeriod) + FlyHeight + Mathf.Sin(time * FlyVariationFrequency) * FlyVariation;
                // Dividing the gap by FlyInertia makes the vertical target a speed that grows with
                // the distance to the wanted height.
                moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(moveDirection.x * Speed, (height - transform.position.y) / FlyInertia, moveDirection.y * Speed), ref moveSpeedDamp, Inertia);
                // With LookAtPlayer set it faces the player while moving; otherwise it faces along
                // its path.
                direction = Turn(ref currentAngle, ref currentAngleDamp, LookAtPlayer ? (player.transform.position - transform.position)._XZ() : moveDirection, RotateInertia);
        }

        protected virtual void PrepareAttack()
        {
                StartAttack();
        }
}
