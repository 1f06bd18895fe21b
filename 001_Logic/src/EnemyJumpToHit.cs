/*
 * Makes a ground enemy leap at the player and hurt it on contact. StartJump launches it upward
 * toward the player's position, and UpdateMove carries it there at JumpSpeed. Landing or reaching
 * JumpMaxTime switches it to a short wait that ends the move. Player collisions are ignored during
 * the jump and restored by StartWait. Damage goes through the trigger, and the IDamageSource
 * callbacks record it in GameStats.
 */
using UnityEngine;
using System;
using Lorrevia;
using Lorrevia.Utils;

[AddComponentMenu("RogueFPS/Enemy Moves/Jump to close quarters")]
class EnemyJumpToHit : EnemyMoveBehaviour, IDamageSource
{
	public float JumpSpeed = 6f;
	public float JumpPower = 2f;
	public float JumpMaxTime = 2f;
	public float WaitTime = 0.4f;
	
	public int Damage = 5;
	public float HitImpulse = 1;
	public EnemyStateEffects StateEffect;
	
	public bool Suicide;
	public AudioClip[] JumpSounds;
    public GameObject JumpFX;
	
	public AudioClip[] LandSounds;
	public GameObject LandPrefab;
	
	protected enum MoveStates
	{
		Waiting,
		Jumping,
	}

	/// <summary>
	/// MoveState casts this to int: Waiting is 0 and Jumping is 1.
	/// </summary>
	protected MoveStates currentState;
	
	protected Vector2 jumpDirection;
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
		StartJump();
	}
	
	protected virtual void StartWait()
	{
		PlaySound(LandSounds);
		if(LandPrefab != null) {
			GameObject newLand = GameObjectPool.Instance.Grab(LandPrefab);
			newLand.transform.position = transform.position;
		}
		
		currentState = MoveStates.Waiting;
		stateStartTime = Time.time;
		
		// Restores the collision with the player that StartJump turned off.
		Physics.IgnoreCollision(collider, player.collider, false);
		// Keeps horizontal velocity but removes any remaining upward speed, so a jump ended by
		// timeout starts falling at once.
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, Math.Min(0, rigidbody.velocity.y), rigidbody.velocity.z);
	}
	
	protected virtual void StartJump()
	{
		PlaySound(JumpSounds);
		if(JumpFX != null && JumpFX.particleSystem != null) {
			JumpFX.particleSystem.Play();
		}
		
		currentState = MoveStates.Jumping;
		stateStartTime = Time.time;
		
		Vector3 playerPos = player.transform.position;
		
		Vector3 targetPosition = playerPos;
		
		Vector3 toTarget = targetPosition - transform.position;
		// Only the ground direction is kept; height comes from the vertical launch velocity.
		jumpDirection = toTarget._XZ().normalized;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, JumpPower, rigidbody.velocity.z);
		Physics.IgnoreCollision(collider, player.collider);
		
	}
	
	/// <summary>
	/// Jumping, keeps JumpSpeed along jumpDirection until it lands or JumpMaxTime is over;
	/// waiting, stands for WaitTime and ends the move.
	/// </summary>
	public override void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
	{
		if(currentState == MoveStates.Jumping) {
			direction = new Vector3(jumpDirection.x, 0, jumpDirection.y);
			// Horizontal speed stays fixed at JumpSpeed for the whole jump, whatever the distance;
			// the target speed has no vertical part.
			moveSpeed = direction * JumpSpeed;
			if(StateTime(stateStartTime) >= JumpMaxTime)
				StartWait();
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

		// Contacts in the first 0.1 s of a state are ignored, so the ground it takes off from is
		// not read as a landing.
		if(collision.gameObject.layer != GameGlobals.LayerCharacter
            && (Time.time - stateStartTime) >= 0.1f
            ) {
			foreach(ContactPoint contact in collision.contacts) {
				// A normal with y at least 0.5 is a surface tilted at most 60 degrees and counts
				// as ground; walls do not end the jump. The state is not checked, so such a
				// contact while waiting restarts the wait.
				if(contact.normal.y >= 0.5f) {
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

		// The damage direction runs from this enemy's centre to the nearest point of the player's
		// bounds. With Suicide set, the enemy kills itself after the hit.
		if(collider.gameObject.tag == "Player") {
			Vector3 closestPoint = collider.ClosestPointOnBounds(transform.position);
			Vector3 damageDirection = closestPoint - transform.position;
			collider.gameObject.SendMessageUpwards("Hurt",
                new DamageStruct(Teams.Enemy, Damage, damageDirection.normalized, closestPoint,
                HitImpulse, this, StateEffect), SendMessageOptions.DontRequireReceiver);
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

        /// <summary>
        /// Periodic damage is recorded as damage; periodic hits are recorded without an amount.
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
