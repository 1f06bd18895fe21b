using UnityEngine;
using Lorrevia.Utils;

/// <summary>
/// Base of the enemies' moves. EnemyBehaviour picks a move whose conditions hold and begins it:
/// StartMove sets it up, then UpdateMove runs each frame until the move ends. A move that sets
/// up nothing else heads for the player at MoveSpeed, stopping at StopDistance, until MoveTime
/// has passed (in the enemy's scaled time).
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
	/// Sets the speed the enemy moves at this frame (vertical too, for an enemy without gravity)
	/// and the direction it faces.
	/// </summary>
	public virtual void UpdateMove(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
	{
		Vector3 target = Vector3.zero;
		moveTimeLeft -= Time.deltaTime * enemyBehaviour.SpeedMultiplier;
		if (moveTimeLeft <= 0f)
			MoveTimeOut();
		else
		{
			Vector3 toPlayer = player.transform.position - transform.position;
			toPlayer.y = 0;
			if (toPlayer.magnitude > StopDistance)
				target = toPlayer.normalized * MoveSpeed;
		}
		moveSpeed = Vector3.SmoothDamp(moveSpeed, target, ref moveSpeedDamp, 0.1f);
		if (target.sqrMagnitude > 0.01f)
			direction = target.normalized;
	}

	/// <summary>
	/// Seconds since a state started, scaled by the enemy's SpeedMultiplier as the attacks count them.
	/// </summary>
	protected float StateTime(float stateStartTime)
	{
		return (Time.time - stateStartTime) * enemyBehaviour.SpeedMultiplier;
	}

	/// <summary>
	/// Turns angle (radians on the ground plane, as GameMath.VectorAngle gives it) toward facing,
	/// smoothed by rotateInertia, and returns the direction it makes.
	/// </summary>
	internal static Vector3 Turn(ref float angle, ref float angleDamp, Vector2 facing, float rotateInertia)
	{
		if (facing.sqrMagnitude > 0.0001f)
		{
			float delta = Mathf.DeltaAngle(angle * Mathf.Rad2Deg, facing.VectorAngle() * Mathf.Rad2Deg) * Mathf.Deg2Rad;
			angle = rotateInertia > 0f ? Mathf.SmoothDamp(angle, angle + delta, ref angleDamp, rotateInertia) : angle + delta;
		}
		Vector2 d = GameMath.VectorFromAngle(angle);
		return new Vector3(d.x, 0, d.y);
	}

	/// <summary>
	/// The height of the level below the enemy, looked up again once period seconds have passed.
	/// </summary>
	protected float GroundHeight(ref float groundHeight, ref float lastRaycast, float period)
	{
		RaycastHit hit;
		if (Time.time - lastRaycast >= period)
		{
			lastRaycast = Time.time;
			if (Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity, 1 << GameGlobals.LayerLevel))
				groundHeight = hit.point.y;
		}
		return groundHeight;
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
