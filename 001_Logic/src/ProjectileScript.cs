using UnityEngine;

/// <summary>
/// Base of the flying attacks: carries the attacker's team, damage multiplier, state effect and
/// damage source, hurts what its trigger touches through the Hurt message, and explodes on the
/// level or on its first target. Subclasses move it before calling FixedUpdate here.
/// </summary>
public abstract class ProjectileScript : MonoBehaviour
{
	public float Speed = 20f;
	public float Damage = 10f;
	public float Impulse = 1f;
	public float LifeTime = 5f;

	/// <summary>
	/// Optional explosion spawned where the projectile ends.
	/// </summary>
	public GameObject Explosion;

	protected GameObject attacker;
	protected Teams attackerTeam = Teams.None;
	protected IDamageSource damageSource;
	protected float damageMultiplier = 1f;
	protected EnemyStateEffects stateEffect;
	protected bool exploded;

	private float startTime;

	public virtual void Init(GameObject attacker, Teams attackerTeam, Vector3 position, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffects)
	{
		this.attacker = attacker;
		this.attackerTeam = attackerTeam;
		this.damageSource = damageSource;
		this.damageMultiplier = damageMultiplier;
		this.stateEffect = stateEffects;
		transform.position = position;
		startTime = Time.time;
	}

	/// <summary>
	/// An exploded projectile is removed on the next step, so a subclass can clear exploded to
	/// keep it flying.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (exploded)
		{
			Destroy(gameObject);
			return;
		}

		if (Time.time - startTime > LifeTime)
		{
			Explode(transform.position);
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if (exploded)
			return;

		TriggerEnter(obj, transform.position);
	}

	/// <summary>
	/// Returns true when the collider stopped the projectile. Level geometry ends it; characters
	/// and breakables of another team are hurt first; anything else is passed through.
	/// </summary>
	protected virtual bool TriggerEnter(Collider obj, Vector3 position)
	{
		int layer = obj.gameObject.layer;

		if (layer == GameGlobals.LayerLevel)
		{
			Explode(position);
			return true;
		}

		if (!CanHurt(obj))
			return false;

		Hurt(obj, position);
		Explode(position);
		return true;
	}

	protected bool CanHurt(Collider obj)
	{
		int layer = obj.gameObject.layer;
		if (layer != GameGlobals.LayerCharacter && layer != GameGlobals.LayerBreakableProjectile && layer != GameGlobals.LayerDecoration)
			return false;

		if (attacker != null && obj.gameObject == attacker)
			return false;

		Teams team = Teams.None;
		if (obj.CompareTag(GameGlobals.TagPlayer))
			team = Teams.Player;
		else if (obj.CompareTag(GameGlobals.TagEnemy))
			team = Teams.Enemy;

		return team == Teams.None || team != attackerTeam;
	}

	/// <summary>
	/// The receiver (player or enemy) applies the damage and reports it to the damage source.
	/// </summary>
	protected void Hurt(Collider obj, Vector3 position)
	{
		DamageStruct damage = new DamageStruct(attackerTeam, Damage * damageMultiplier, transform.forward, position, Impulse, damageSource, stateEffect);
		obj.gameObject.SendMessageUpwards("Hurt", damage, SendMessageOptions.DontRequireReceiver);
	}

	public void Explode(Vector3 position)
	{
		if (exploded)
			return;

		exploded = true;

		if (Explosion != null)
		{
			StageScript.Instance.SpawnExplosion(Explosion, position, attackerTeam, damageSource, damageMultiplier, stateEffect);
		}
	}
}
