using UnityEngine;

/// <summary>
/// A move that ends in one of the enemy's attacks: when its time is up, or when the move asks
/// for it, the enemy attacks and the move ends with the attack.
/// </summary>
public abstract class EnemyMoveAttackBehaviour : EnemyMoveBehaviour
{
	/// <summary>
	/// With no attack whose conditions hold, the move just ends.
	/// </summary>
	protected void StartAttack()
	{
		if (!enemyBehaviour.StartAttack())
			MoveEnded();
	}

	protected override void MoveTimeOut()
	{
		StartAttack();
	}
}
