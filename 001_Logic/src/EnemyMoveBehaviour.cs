using UnityEngine;
using Lorrevia.Utils;

/// <summary>
/// Base of the enemies' moves. EnemyBehaviour picks a move whose conditions hold and begins it:
/// StartMove sets it up, then the enemy heads for the player at MoveSpeed, stopping at
/// StopDistance, until MoveTime has passed (in the enemy's scaled time) and the move ends.
/// </summary>
public abstract class EnemyMoveBehaviour : MonoBehaviour
{
	public float MoveSpeed = 3f;
	public float MoveTime = 1.5f;
	public float StopDistance = 1f;

	protected EnemyBehaviour enemyBehaviour;
	protected GameObject player;

	private float moveTimeLeft;

	/// <summary>
	/// The move's own state, for animation.
	/// </summary>
	public virtual int MoveState
	{
		get { return 0; }
	}

	protected virtual void Awake()
	{
		enemyBehaviour = GetComponent<EnemyBehaviour>();
	}

	protected virtual void Start()
	{
		player = StageScript.Instance.Player;
	}

	/// <summary>
	/// Whether EnemyBehaviour may pick this move now.
	/// </summary>
	public virtual bool CheckConditions(EnemyBehaviour behaviour)
	{
		return true;
	}

	public abstract void StartMove();

	internal void BeginMove()
	{
		if (player == null)
			player = StageScript.Instance.Player;
		moveTimeLeft = MoveTime;
		StartMove();
	}

	/// <summary>
	/// Returns the speed the enemy should move at this frame; scaledTime is the frame time scaled
	/// by the enemy's SpeedMultiplier.
	/// </summary>
	internal Vector3 UpdateMove(float scaledTime)
	{
		moveTimeLeft -= scaledTime;
		if (moveTimeLeft <= 0f)
		{
			MoveTimeOut();
			return Vector3.zero;
		}

		Vector3 toPlayer = player.transform.position - transform.position;
		toPlayer.y = 0;
		if (toPlayer.magnitude <= StopDistance)
			return Vector3.zero;
		return toPlayer.normalized * MoveSpeed;
	}

	protected virtual void MoveTimeOut()
	{
		MoveEnded();
	}

	protected void MoveEnded()
	{
		enemyBehaviour.MoveEnded(this);
	}

	protected void PlaySound(AudioClip[] clips)
	{
		if (audio == null || clips == null || clips.Length == 0)
			return;
		AudioClip clip = GameMath.Random.PickOne(clips);
		if (clip != null)
			audio.PlayOneShot(clip);
	}
}
