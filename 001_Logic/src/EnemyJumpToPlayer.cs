/*
 * Makes an enemy leap so it lands near the player, optionally leading a moving player. It hurts
 * the player on contact, or with a shockwave or explosion when it lands. StartJump sets the launch
 * speed and a horizontal speed that covers the distance in the jump's flight time. UpdateMove
 * holds that speed until OnCollisionEnter sees a landing; the enemy then waits WaitTime and ends
 * the move.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Jump to player")]
class EnemyJumpToPlayer : EnemyMoveBehaviour, IDamageSource
{
	public float JumpPower = 8;
	
	public bool Suicide;
	
	public float WaitTime = 0.4f;
	
	public int Damage = 5;
	public float HitImpulse = 1;
    public float RadiusAroundPlayer = 2;
	
	public bool Intercept = false;
    public float MaxInterceptTime = 1.5f;

	public GameObject Shockwave;
	public GameObject JumpFX;
	public GameObject Explosion;
	public float ExplosionHeight = 1f;

	public float MinPlayerDistance = 0f;
	
	protected enum MoveStates
	{
		Waiting,
		Jumping,
	}

	protected MoveStates currentState;
	
	protected Vector2 jumpDirection;
	/// <summary>
	/// Horizontal speed in units per second, worked out in StartJump for each jump.
	/// </summary>
	protected float jumpSpeed;
	protected float stateStartTime;
	
	public override int MoveState
	{
		get
		{
			return (int)currentState;
		}
	}
	
	public override void StartMove()
	{
		// Squared distances are compared to avoid a square root. With MinPlayerDistance 3, a
		// squared distance of 4 is under 9, so the move ends without jumping. Zero turns the check
		// off.
		if(MinPlayerDistance > 0) {
			float distSqr = (player.transform.position - transform.position).sqrMagnitude;
			if(distSqr < MinPlayerDistance * MinPlayerDistance) {
				MoveEnded();
				return;
			}
		}
		
		StartJump();
	}
	
	protected virtual void StartWait()
	{
		currentState = MoveStates.Waiting;
		stateStartTime = Time.time;
	}
	
	protected virtual void StartJump()
	{
		if(JumpFX != null) {
			Instantiate(JumpFX, transform.position + new Vector3(0, 0.05f, 0), Quaternion.identity);
		}
		
		currentState = MoveStates.Jumping;
		stateStartTime = Time.time;
		
		// The time to rise at JumpPower and fall back to the starting height under gravity:
		// JumpPower 8 with gravity 9.81 gives about 1.63 s.
		float jumpTime = 2 * JumpPower / -Physics.gravity.y;
		Vector3 playerPos = player.transform.position;
		
		Vector3 targetPosition = playerPos;
		if(Intercept) {
            // The full 3D distance divided by the flight time is the speed passed to
            // InterceptPoint, which also takes MaxInterceptTime.
            float dist = (playerPos - transform.position).magnitude;
			float mSpeed = (dist / jumpTime);
			PlayerMoveScript pms = player.GetComponent<PlayerMoveScript>();
			
			Vector2 intercept = GameGlobals.InterceptPoint(playerPos._XZ(), pms.Speed._XZ(), transform.position._XZ(), mSpeed, MaxInterceptTime);
			
			// Only the ground position is led; the target height stays at the player's.
			targetPosition = new Vector3(intercept.x, targetPosition.y, intercept.y);
		}
		
		// A random offset within RadiusAroundPlayer spreads the landings around the target.
		Vector2 randomPos = GameMath.RandomPointInCircle() * RadiusAroundPlayer;
		Vector3 predictedPosition = targetPosition + new Vector3(randomPos.x, 0, randomPos.y);
		
		Vector3 toTarget = predictedPosition - transform.position;
		float targetDistance = toTarget._XZ().magnitude;
		
		jumpDirection = toTarget._XZ().normalized;
		// With a 13 unit ground distance and a 1.63 s flight, jumpSpeed is about 8, so on level
		// ground it lands near the chosen point.
		jumpSpeed = targetDistance / jumpTime;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, JumpPower, rigidbody.velocity.z);
	}
	
	/// <summary>
	/// Jumping, keeps jumpSpeed along jumpDirection until it lands; waiting, stands for WaitTime
	/// and ends the move.
	/// </summary>
	public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
	{
		// There is no time limit while jumping; only a landing contact ends the jump.
		if(currentState == MoveStates.Jumping) {
			direction = new Vector3(jumpDirection.x, 0, jumpDirection.y);
			moveSpeed = direction * jumpSpeed;
		} else {
			moveSpeed = Vector3.zero;
			if(StateTime(stateStartTime) >= WaitTime)
				MoveEnded();
		}
	}
	
	private void OnCollisionEnter(Collision collision)
	{
        if(enemyBehaviour.CurrentMove != this)
            return;

		// Only contacts made while jumping, with ground-like normals of y at least 0.5, count as
		// landing; characters and walls do not.
		if(currentState == MoveStates.Jumping && collision.gameObject.layer != GameGlobals.LayerCharacter) {
			foreach(ContactPoint contact in collision.contacts) {
				if(contact.normal.y >= 0.5f) {
					if(Shockwave != null) {
						GameObject shockwaveObject = (GameObject)Instantiate(Shockwave, transform.position + new Vector3(0, 0.05f, 0), Quaternion.identity);
						ShockwaveScript shockwave = shockwaveObject.GetComponent<ShockwaveScript>();
						// The shockwave and the explosion use this component as their damage
						// source and the enemy's DamageMultiplier.
						shockwave.Init(gameObject, Teams.Enemy, this, enemyBehaviour.DamageMultiplier, EnemyStateEffects.None);
					}
					
					if(Explosion != null) {
						StageScript.Instance.SpawnExplosion(Explosion, transform.position + new Vector3(0, ExplosionHeight, 0), Teams.Enemy, this, enemyBehaviour.DamageMultiplier, EnemyStateEffects.None);
					}
					
					StartWait();
					return;
				}
			}
		}
	}
	
	private void OnTriggerEnter(Collider collider)
	{
        if(enemyBehaviour.CurrentMove != this)
            return;

		if(collider.gameObject.tag == "Player") {
			Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
			Vector3 damageDirection = closestPoint - transform.position;
			// Direct contact deals Damage with no state effect. With Suicide set, the enemy then
			// kills itself.
			collider.gameObject.SendMessageUpwards("Hurt", 
                new DamageStruct(Teams.Enemy, Damage, damageDirection.normalized, closestPoint,
                HitImpulse, this, EnemyStateEffects.None), SendMessageOptions.DontRequireReceiver);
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
                // A spawned enemy with a parent also credits the damage to that parent.
                if(enemyBehaviour != null && enemyBehaviour.IsSpawn && enemyBehaviour.ParentId != null)
                        GameStats.AddEnemySpawnPlayerDamage(enemyBehaviour.ParentId, damage.Damage);
				if(enemyBehaviour != null)
	                GameStats.AddEnemyPlayerHit(enemyBehaviour.Id, damage.Damage);
        }

        public void DidKill(GameObject damageReceiver)
        {
        }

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
