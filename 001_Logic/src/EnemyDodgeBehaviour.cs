/*
 * Makes an enemy sidestep when it is hit. A non-periodic hit on a living enemy forces this move,
 * which picks a clear direction, walks it for a short random time and then hands over to the
 * attack. The hurt handler and StartMove share lastDodge to space dodges by MinInterval.
 * CheckDodge may shorten wanderDuration, so StartMove draws that duration before it tests any
 * direction.
 */
using UnityEngine;
using Lorrevia.Utils;
using Lorrevia;

class EnemyDodgeBehaviour : EnemyMoveAttackBehaviour
{
	/// <summary>
	/// Number of random directions tried when the player-relative choice is turned off or blocked.
	/// </summary>
	private const int NumAttempts = 5;

	public float WanderTimeMin = 0.5f;

	public float WanderTimeMax = 1.5f;

	public float Inertia = 0.1f;

	public float RotateInertia = 0.1f;

	public ParticleSystem DodgeFX;

	public bool RelativeToPlayer = true;

	public float MinInterval = 0.5f;

	public float WalkSpeed = 6.0f;

	private float currentAngle = 0.0f;

	private float currentAngleDamp;

	private float lastDodge;

	private Vector2 wanderDirection;

	private float stateStartTime;

	private float wanderDuration;

	private int attackCount = 0;

	public override int MoveState
	{
		get
		{
			return 0;
		}
	}

	protected override void Start()
	{
		base.Start();
		// The dodge is started by this hurt event, not by move selection.
		enemyBehaviour.OnHurt += enemyBehaviour_OnHurt;
	}

	/// <summary>
	/// Always declines; the move begins only through ForceStartMove in the hurt handler.
	/// </summary>
	public override bool CheckConditions(EnemyBehaviour behaviour)
	{
		return false;
	}

	private void enemyBehaviour_OnHurt(DamageStruct obj, bool isPeriodic)
	{
		if (isPeriodic)
			return;

		if (enemyBehaviour.State != EnemyBehaviour.EnemyState.Alive)
			return;

		if (enemyBehaviour.CurrentMove == this)
			return;

		// With MinInterval 0.5 and a dodge at 10.0 s, a hit at 10.3 s is ignored and a hit at 10.5
		// s dodges.
		if (Time.time - lastDodge < MinInterval)
			return;

		enemyBehaviour.ForceStartMove(this);
		if (DodgeFX != null)
			DodgeFX.Play();
	}
		
        public override void StartMove() {
                lastDodge = stateStartTime = Time.time;
                currentAngle = enemyBehaviour.Direction._XZ().VectorAngle();
                wanderDuration = GameMath.Random.NextFloat(WanderTimeMin, WanderTimeMax);
                bool success = false;
                if(RelativeToPlayer) {
                        // Tries the GameMath.Normal direction of the player's and its own ground
                        // positions with a random sign first, then with the opposite sign.
                        Vector2 toPlayer = GameMath.Normal(GameMath._XZ(StageScript.Instance.Player.transform.position), GameMath._XZ(transform.position));
                        toPlayer.Normalize();
                        int mult = GameMath.Random.NextSign();
                        if(CheckDodge(toPlayer * mult)) {
                                success = true;
                                wanderDirection = toPlayer * mult;
                        } else if(CheckDodge(toPlayer * -mult)) {
                                success = true;
                                wanderDirection = toPlayer * -mult;
                        }
                }
                // If every random try is blocked, the last random direction is kept anyway, with
                // whatever duration the checks left.
                if(!success)
					for(int i = 0; i < NumAttempts; i++) {
						wanderDirection = GameMath.VectorFromAngle(GameMath.RandomAngle());
						if(CheckDodge(wanderDirection))
							break;
					}
        }

        /// <summary>
        /// Steps along wanderDirection at WalkSpeed, facing its way; attacks once wanderDuration is
        /// over.
        /// </summary>
        public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction) {
                if(StateTime(stateStartTime) >= wanderDuration) {
                        StartAttack();
                        return;
                }
                moveSpeed = Vector3.SmoothDamp(moveSpeed, new Vector3(wanderDirection.x, 0, wanderDirection.y) * WalkSpeed, ref moveSpeedDamp, Inertia);
                direction = Turn(ref currentAngle, ref currentAngleDamp, wanderDirection, RotateInertia);
        }

        private bool CheckDodge(Vector2 dodgeDirection) {
				// The enemy's collider must be a BoxCollider; its height bounds the cast capsule,
				// 0.5 in from its bottom and its top.
				BoxCollider c = enemyBehaviour.collider as BoxCollider;
				float cWidth = c.size.x;
                RaycastHit hit;
                // Casts along the direction for the whole planned walk, wanderDuration times
                // WalkSpeed, against level and default geometry; no hit counts as clear.
                if(Physics.CapsuleCast(transform.position + new Vector3(0, 0.5f, 0), transform.position + new Vector3(0, c.size.y - 0.5f, 0), 0.3f, new Vector3(dodgeDirection.x, 0, dodgeDirection.y), out hit, wanderDuration * WalkSpeed, 1 << GameGlobals.LayerLevel | 1 << GameGlobals.LayerDefault)) {
                        // Surfaces facing upward by more than 0.2 are treated as walkable, not as
                        // a blocking wall.
                        if(hit.normal.y > 0.2f)
                                return true;
                        // A wall far enough away shortens the dodge so it stops at the wall. With
                        // WalkSpeed 6, a hit at 4.2 gives 0.7 s, which is kept when WanderTimeMin
                        // is 0.5, while a hit at 2.4 gives 0.4 s and fails. The shortened
                        // wanderDuration also limits the casts that follow.
                        float dist = (hit.distance / WalkSpeed);
                        if(dist >= WanderTimeMin) {
                                wanderDuration = dist;
                                return true;
                        }
                } else
                        return true;
                return false;
        }
}
