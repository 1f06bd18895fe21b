/*
 * Drives a flying enemy that switches between approaching the player and diving at it to peck.
 * While approaching, it steers straight at the player when close or by pathfinding when far, and
 * holds a height that grows with distance. Once in range and after AttackWaitTime it attacks. The
 * dive aims at a point fixed in StartAttack and goes back to approaching after AttackTime or when
 * it hits geometry. Damage reaches the player by trigger contact, and the IDamageSource callbacks
 * record hits in GameStats.
 */
using UnityEngine;
using System;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Fly and peck")]
class EnemyFlyAndPeck : EnemyMoveBehaviour, IDamageSource
{
        private EnemyPathfindingData pathfindingData;

        public float ApproachSpeed = 6.0f;
		public float AttackDistance = 6.0f;
		public float AttackSpeed = 12.0f;
		public float AttackTime = 2.0f;
		public float AttackWaitTime = 2.0f;

		public float VerticalSpeed = 2.0f;
		public float VerticalAttackSpeed = 5.0f;

		public float NearHeight = 3.0f;
		public float FarDistance = 15.0f;
		public float FarHeight = 8.0f;

        public float Inertia = 0.1f;
        public float VerticalInertia = 0.08f;
        public float RotateInertia = 0.1f;
		public float PathfindingDistance = 20.0f;

        public int Damage = 5;
		public float HitImpulse = 1;

		public bool PredictiveAim = false;
		public EnemyStateEffects StateEffects;
		public bool Suicide;
		public AudioClip[] PeckSounds;
		
        protected enum FlyStates
        {
			Approaching,
			Attacking
        }

        /// <summary>
        /// MoveState casts this to int: Approaching is 0 and Attacking is 1.
        /// </summary>
        protected FlyStates currentState;

        /// <summary>
        /// Set once per dive in StartAttack and read every frame of the attack; its y is the
        /// attack's target height.
        /// </summary>
        private Vector3 attackTargetPosition;
        private Vector3 attackDirection;

        protected float stateStartTime;

        private float YSpeedDamp = 0;
        private float currentAngleDamp = 0;

        public override int MoveState
        {
                get { return (int)currentState; }
        }

        protected override void Start()
        {
            base.Start();
            // Body collisions between this enemy and the player are ignored; damage comes from
            // OnTriggerEnter instead.
            Physics.IgnoreCollision(collider, player.collider);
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
                // With the defaults 3 and 8, the climb height is 16.
                pathfindingData.ClimbHeight = Math.Max(NearHeight, FarHeight) * 2;
        }

        public override void StartMove()
        {
                StartApproach();
        }

        protected virtual void StartApproach()
        {
                currentState = FlyStates.Approaching;
                // Resetting the timer here makes AttackWaitTime count again from every return to
                // approaching.
                stateStartTime = Time.time;
        }

        protected virtual void StartAttack()
        {
			PlaySound(PeckSounds);
			
                currentState = FlyStates.Attacking;
                stateStartTime = Time.time;
				
				if(PredictiveAim) {
					// Aims using AttackSpeed reduced by the Inertia fraction, 12 * 0.9 = 10.8 with
					// the defaults, and solves the intercept on the ground plane only.
					float projSpeed = AttackSpeed * (1.0f - Inertia);
					Vector3 targetPos = player.transform.position;
					Vector3 targetSpeed = StageScript.Instance.PlayerMove.Speed;
					Vector3 origin = transform.position;
					Vector2 intercept = GameMath.InterceptPoint(GameMath._XZ(targetPos), GameMath._XZ(targetSpeed), GameMath._XZ(origin), projSpeed);
					// The target sits 1 unit above the player's position height. The direction is
					// taken from the current position and does not follow the player afterwards.
					attackTargetPosition = new Vector3(intercept.x, targetPos.y + 1.0f, intercept.y);
					attackDirection = (attackTargetPosition - transform.position).normalized;
				} else {
					Vector3 targetPos = player.transform.position;
					attackTargetPosition = targetPos + new Vector3(0, 1, 0);
					attackDirection = (attackTargetPosition - transform.position).normalized;
				}
        }

        /// <summary>
        /// Approaching, flies at ApproachSpeed toward the player (by pathfinding beyond
        /// PathfindingDistance), NearHeight above it when near and up to FarHeight at FarDistance,
        /// and pecks once within AttackDistance after AttackWaitTime; attacking, dives along
        /// attackDirection at AttackSpeed toward the target's height for AttackTime.
        /// </summary>
        public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
        {
                Vector3 toPlayer = player.transform.position - transform.position;
                float distance = toPlayer._XZ().magnitude;
                // During a dive, the ground part of the normalised 3D attackDirection is shorter
                // than 1 when it points up or down, so horizontal speed stays below AttackSpeed.
                Vector2 flat = attackDirection._XZ();
                // These start as the attack values; the approaching branch replaces them.
                float speed = AttackSpeed, height = attackTargetPosition.y, verticalSpeed = VerticalAttackSpeed;
                if(currentState == FlyStates.Approaching) {
                        if(distance <= AttackDistance && StateTime(stateStartTime) >= AttackWaitTime) {
                                StartAttack();
                                return;
                        }
                        // Within PathfindingDistance it flies straight at the player; farther away
                        // it follows the pathfinding direction.
                        flat = distance < PathfindingDistance ? toPlayer._XZ().normalized : pathfindingData.MoveTowards(transform.position, player.transform.position);
                        speed = ApproachSpeed;
                        // Lerp clamps its fraction. With the defaults it hovers 3 above the player
                        // when right over it, 5.5 at 7.5 units away, and 8 at 15 units or farther.
                        height = player.transform.position.y + Mathf.Lerp(NearHeight, FarHeight, distance / FarDistance);
                        verticalSpeed = VerticalSpeed;
                } else if(StateTime(stateStartTime) >= AttackTime) {
                        StopAttack();
                        return;
                }
                // The horizontal damp uses the current vertical speed as its target, so only the
                // next line controls height.
                moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(flat.x * speed, moveSpeed.y, flat.y * speed), ref moveSpeedDamp, Inertia);
                // Vertical speed aims at the height gap, clamped. With VerticalSpeed 2, a gap of 4
                // gives 2 upward and a gap of 0.5 gives 0.5.
                moveSpeed.y = Mathf.SmoothDamp(moveSpeed.y, Mathf.Clamp(height - transform.position.y, -verticalSpeed, verticalSpeed), ref YSpeedDamp, VerticalInertia);
                // The angle is read from the enemy's current facing each frame instead of being
                // kept between frames.
                float angle = enemyBehaviour.Direction._XZ().VectorAngle();
                direction = Turn(ref angle, ref currentAngleDamp, flat, RotateInertia);
        }

        protected virtual void StopAttack()
        {
				StartApproach();
        }

        private void StopRecover()
        {
			StartApproach();
        }

        private void OnCollisionEnter(Collision collision)
        {
                // Any contact with non-character geometry, in either state, ends a dive and
                // restarts the approach timer.
                if(collision.gameObject.layer != GameGlobals.LayerCharacter) {
                        if(collision.contacts.Length > 0) {
                                        StartApproach();
                        }
                }
        }

        private void OnTriggerEnter(Collider collider)
        {
                if(collider.gameObject.tag == "Player") {
						Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
						Vector3 damageDirection = closestPoint - transform.position;
                        // The damage direction runs from this enemy's centre to the nearest point
                        // of the player's bounds.
                        collider.gameObject.SendMessageUpwards("Hurt",
                                new DamageStruct(Teams.Enemy, Damage, damageDirection.normalized, closestPoint,
                                HitImpulse, this, StateEffects), SendMessageOptions.DontRequireReceiver);
                        
						// With Suicide set, the enemy kills itself after its first hit on the
						// player.
						if(Suicide)
							Die();
                }
        }

        private void Die()
        {
                EnemyBehaviour enemy = gameObject.GetComponent<EnemyBehaviour>();
                enemy.Suicide();
        }
		
		    public void DidHurt(GameObject damageReceiver, DamageStruct damage) {
                // A spawned enemy with a parent also credits the damage to that parent; in both
                // cases the hit is recorded under the enemy's own Id.
                if(enemyBehaviour != null && enemyBehaviour.IsSpawn && enemyBehaviour.ParentId != null)
                        GameStats.AddEnemySpawnPlayerDamage(enemyBehaviour.ParentId, damage.Damage);
				if(enemyBehaviour != null)
	                GameStats.AddEnemyPlayerHit(enemyBehaviour.Id, damage.Damage);
        }

        public void DidKill(GameObject damageReceiver)
        {
        }

        /// <summary>
        /// Periodic damage counts as damage, not as a hit; DidPeriodicHit counts the hit without an
        /// amount.
        /// </summary>
        public void DidPeriodicHurt(GameObject damageReceiver, DamageStruct damage)
        {
                if(enemyBehaviour != null)
                        GameStats.AddEnemyPlayerDamage(enemyBehaviour.Id, damage.Damage);
        }
		
		public void DidPeriodicHit(GameObject damageReceiver)
        {
                if(enemyBehaviour != null)
                        GameStats.AddEnemyPlayerHit(enemyBehaviour.Id);
        }
}
