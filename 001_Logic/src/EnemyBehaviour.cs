using System;
using System.Collections.Generic;
using UnityEngine;
using Config;
using Logic.Buffs;
using Logic.RoomModifier;
using Lorrevia.Utils;

/// <summary>
/// An enemy: its definition data, health and death, the choice of its next move and attack,
/// champions, state effects and fading in and out. Damage arrives through the Hurt message.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class EnemyBehaviour : MonoBehaviour
{
	public enum EnemyState
	{
		Alive,
		Dead
	}

	/// <summary>
	/// Score for each threat point of a killed enemy; champions give Champion_ExpBoost times more.
	/// </summary>
	private const int ScorePerThreat = 10;

	/// <summary>
	/// Alpha an Invisible champion fades in to.
	/// </summary>
	private const float InvisibleAlpha = 0.1f;

	public string Id = string.Empty;
	public int MinLevel;
	public int Threat = 10;
	public EnemyCategories EnemyCategory;
	public float SpawnOffset;
	public int BestiaryUnlockKills = 10;
	public bool ChineseTaboo;
	public bool DisallowFastChampion;

	/// <summary>
	/// Health before the multipliers; MaxHealth is this times HealthMultiplier, the endless boost
	/// and the champion boost.
	/// </summary>
	public int BaseHealth = 50;

	/// <summary>
	/// Room modifiers change these before Start, which applies them.
	/// </summary>
	public float HealthMultiplier = 1f;
	public float DamageMultiplier = 1f;
	public float Scale = 1f;

	/// <summary>
	/// Where attacks come from; the enemy itself when not set.
	/// </summary>
	public Transform attackTransform;

	/// <summary>
	/// The attacks with their weights and conditions. When empty, every EnemyAttackBehaviour on
	/// the enemy is used with weight 1.
	/// </summary>
	public List<EnemyAttackData> Attacks = new List<EnemyAttackData>();

	public event Action<EnemyBehaviour, bool> OnDie;
	public event Action<float> OnHealthChange;
	public event Action<DamageStruct, bool> OnHurt;

	private EnemyState state = EnemyState.Alive;
	private bool started;
	private float damageTaken;
	private float minHealth = float.MaxValue;
	private float healthBoost = 1f;

	private bool isChampion;
	private EnemyChampionTypes championType;
	private bool isSpawn;
	private string parentId;

	private BuffedFloat speedMultiplier;

	private EnemyMoveBehaviour currentMove;
	private EnemyAttackBehaviour currentAttack;
	private Vector3 direction;
	private Vector3 moveSpeed;
	private Vector3 moveSpeedDamp;
	private Vector3 impulse;

	private Dictionary<EnemyStateEffects, float> stateEnds;
	private Dictionary<EnemyStateEffects, BuffFloat> stateBuffs;
	private int poisonTicks;
	private IDamageSource poisonSource;
	private float nextPoisonTick;

	private Renderer[] renderers;
	private bool fadingIn;
	private float fadeStart;
	private float fadeTime;

	public EnemyState State
	{
		get { return state; }
	}

	/// <summary>
	/// MaxHealth less the damage taken, so the boosts that Start applies keep the damage taken
	/// before it.
	/// </summary>
	public float Health
	{
		get { return Mathf.Max(0, MaxHealth - damageTaken); }
		set
		{
			damageTaken = MaxHealth - Mathf.Clamp(value, 0, MaxHealth);
			minHealth = Mathf.Min(minHealth, Health);
			if (OnHealthChange != null) OnHealthChange(Health);
		}
	}

	public int MaxHealth
	{
		get
		{
			float champion = isChampion ? GameGlobals.Champion_HealthBoost(championType) : 1f;
			return Mathf.Max(1, Mathf.RoundToInt(BaseHealth * HealthMultiplier * healthBoost * champion));
		}
	}

	/// <summary>
	/// Lowest health reached so far.
	/// </summary>
	public float MinHealth
	{
		get { return Mathf.Min(minHealth, Health); }
	}

	public bool IsChampion
	{
		get { return isChampion; }
	}

	public EnemyChampionTypes ChampionType
	{
		get { return championType; }
	}

	public bool IsSpawn
	{
		get { return isSpawn; }
	}

	public string ParentId
	{
		get { return parentId; }
	}

	public BuffedFloat SpeedMultiplier
	{
		get { return speedMultiplier; }
	}

	public EnemyMoveBehaviour CurrentMove
	{
		get { return currentMove; }
	}

	/// <summary>
	/// The direction the enemy faces.
	/// </summary>
	public Vector3 Direction
	{
		get { return direction; }
	}

	void Awake()
	{
		speedMultiplier = new BuffedFloat(1f);
		stateEnds = new Dictionary<EnemyStateEffects, float>();
		stateBuffs = new Dictionary<EnemyStateEffects, BuffFloat>();
		direction = transform.forward;
		if (attackTransform == null)
			attackTransform = transform;

		if (Attacks == null || Attacks.Count == 0)
		{
			Attacks = new List<EnemyAttackData>();
			foreach (var attack in GetComponents<EnemyAttackBehaviour>())
			{
				var data = new EnemyAttackData();
				data.Attack = attack;
				data.Conditions = new List<EnemyAttackCondition>();
				Attacks.Add(data);
			}
		}

		renderers = GetComponentsInChildren<Renderer>();
	}

	/// <summary>
	/// Applies the difficulty, endless and champion boosts and the modifiers' values set since
	/// spawning, then starts fading in.
	/// </summary>
	void Start()
	{
		StageScript stage = StageScript.Instance;
		healthBoost = stage.HealthBoost;
		DamageMultiplier *= GameGlobals.DamageBoost(stage.Difficulty) * stage.DamageBoost;
		speedMultiplier.MulValue(stage.SpeedBoost * stage.PlayerLogic.EnemySpeedFactor);
		transform.localScale *= Scale;

		started = true;
		if (isChampion)
			ApplyChampion();

		fadingIn = true;
		fadeStart = Time.time;
		fadeTime = EnemyCategory == EnemyCategories.Boss ? GameGlobals.BossFadeInTime : GameMath.Random.NextFloat(GameGlobals.MinEnemyFadeInTime, GameGlobals.MaxEnemyFadeInTime);
		SetAlpha(0);

		GameStats.AddEnemySpawn(Id);
	}

	void Update()
	{
		if (state == EnemyState.Dead)
		{
			UpdateFadeOut();
			return;
		}

		UpdateStates();
		if (state == EnemyState.Dead)
			return;

		if (fadingIn)
		{
			float t = (Time.time - fadeStart) / fadeTime;
			SetAlpha(Mathf.Clamp01(t) * TargetAlpha);
			if (t < 1f)
				return;
			fadingIn = false;
		}

		if (currentAttack != null)
		{
			currentAttack.UpdateAttack(ref moveSpeed, ref moveSpeedDamp, ref direction);
		}
		else if (currentMove != null)
		{
			currentMove.UpdateMove(ref moveSpeed, ref moveSpeedDamp, ref direction);
		}
		else
		{
			moveSpeed = Vector3.SmoothDamp(moveSpeed, Vector3.zero, ref moveSpeedDamp, 0.1f);
			NextMove();
		}

		Move();
	}

	/// <summary>
	/// Picks one of the enemy's moves whose conditions hold; an enemy with no move attacks instead.
	/// </summary>
	private void NextMove()
	{
		List<EnemyMoveBehaviour> moves = new List<EnemyMoveBehaviour>();
		foreach (var move in GetComponents<EnemyMoveBehaviour>())
		{
			if (move.enabled && move.CheckConditions(this))
				moves.Add(move);
		}

		if (moves.Count == 0)
		{
			StartAttack();
			return;
		}

		currentMove = GameMath.Random.PickOne(moves);
		currentMove.BeginMove();
	}

	/// <summary>
	/// Chooses an attack by weight among those whose conditions hold and starts it. Returns false
	/// when none can be done.
	/// </summary>
	internal bool StartAttack()
	{
		List<KeyValuePair<float, EnemyAttackData>> attacks = new List<KeyValuePair<float, EnemyAttackData>>();
		foreach (var attack in Attacks)
		{
			if (attack.Weight > 0 && attack.CheckConditions(this))
				attacks.Add(new KeyValuePair<float, EnemyAttackData>(attack.Weight, attack));
		}

		if (attacks.Count == 0)
			return false;

		currentAttack = GameMath.Random.RandomSelect(attacks).Attack;
		currentAttack.StartAttack(ref direction);
		return true;
	}

	/// <summary>
	/// Called by the running attack when it is done; the move that started it ends too.
	/// </summary>
	public void EndAttack()
	{
		currentAttack = null;
		currentMove = null;
	}

	internal void MoveEnded(EnemyMoveBehaviour move)
	{
		if (currentMove == move)
			currentMove = null;
	}

	/// <summary>
	/// Starts a move at once, dropping the running attack (a dodge on a hit).
	/// </summary>
	public void ForceStartMove(EnemyMoveBehaviour move)
	{
		if (state != EnemyState.Alive)
			return;
		currentAttack = null;
		currentMove = move;
		move.BeginMove();
	}

	/// <summary>
	/// Horizontal speed comes from the move or attack, scaled by SpeedMultiplier, plus what is
	/// left of the hits' impulse; a rigidbody with gravity keeps its own vertical speed, one
	/// without (a flyer) takes the move's.
	/// </summary>
	private void Move()
	{
		impulse = Vector3.MoveTowards(impulse, Vector3.zero, GameGlobals.ImpulseFadeOut * Time.deltaTime);
		Vector3 velocity = moveSpeed * speedMultiplier + impulse;
		if (rigidbody != null)
			rigidbody.velocity = new Vector3(velocity.x, rigidbody.useGravity ? rigidbody.velocity.y : velocity.y, velocity.z);
		else
			transform.position += velocity * Time.deltaTime;

		Vector3 facing = new Vector3(direction.x, 0, direction.z);
		if (facing.sqrMagnitude > 0.0001f)
			transform.rotation = Quaternion.LookRotation(facing);
	}

	/// <summary>
	/// Damage sent by the player's attacks, traps and explosions. Enemy-team damage is ignored.
	/// </summary>
	void Hurt(DamageStruct damage)
	{
		if (state != EnemyState.Alive || damage.Team == Teams.Enemy)
			return;

		if (damage.StateEffect != EnemyStateEffects.None)
			ApplyState(damage.StateEffect, damage.Source);

		impulse += new Vector3(damage.DamageDirection.x, 0, damage.DamageDirection.z) * damage.Impulse;
		TakeDamage(damage, false);
	}

	private void TakeDamage(DamageStruct damage, bool periodic)
	{
		damageTaken = Mathf.Min(MaxHealth, damageTaken + damage.Damage);
		float health = Health;
		minHealth = Mathf.Min(minHealth, health);

		// Hits on enemies come from the player's attacks (or have no source), so the source is an
		// AttackBehaviour that passes them on to its weapon.
		AttackBehaviour source = damage.Source as AttackBehaviour;
		if (source != null)
		{
			if (periodic)
				source.DidPeriodicHurt(gameObject, damage);
			else
				source.DidHurt(gameObject, damage);
		}

		if (OnHurt != null) OnHurt(damage, periodic);
		if (OnHealthChange != null) OnHealthChange(health);

		if (health <= 0)
		{
			Kill(false);
			if (source != null)
				source.DidKill(gameObject);
		}
	}

	/// <summary>
	/// A kill that is not a suicide counts in GameStats and Scoring and lets the enemy divide.
	/// The drops are spawned by the fight that listens to OnDie.
	/// </summary>
	public void Kill(bool suicide)
	{
		if (state == EnemyState.Dead)
			return;

		state = EnemyState.Dead;
		currentAttack = null;
		currentMove = null;
		poisonTicks = 0;
		foreach (var effect in new List<EnemyStateEffects>(stateEnds.Keys))
			EndState(effect);

		if (!suicide)
		{
			GameStats.AddEnemyDeath(Id);
			Scoring scoring = StageScript.Instance.PlayerLogic.Scoring;
			scoring.IncKilledEnemies();
			scoring.IncEnemyScore(Mathf.RoundToInt(Threat * ScorePerThreat * (isChampion ? GameGlobals.Champion_ExpBoost : 1f)));

			foreach (var division in GetComponents<EnemySimpleDivisonBehaviour>())
				division.Divide();
		}

		if (OnDie != null) OnDie(this, suicide);

		foreach (var c in GetComponentsInChildren<Collider>())
			c.enabled = false;
		if (rigidbody != null)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.isKinematic = true;
		}
		fadeStart = Time.time;
	}

	public void Suicide()
	{
		Kill(true);
	}

	private void UpdateFadeOut()
	{
		float t = (Time.time - fadeStart) / GameGlobals.EnemyFadeOutTime;
		SetAlpha((1f - Mathf.Clamp01(t)) * TargetAlpha);
		if (t >= 1f)
			Destroy(gameObject);
	}

	private float TargetAlpha
	{
		get { return isChampion && championType == EnemyChampionTypes.Invisible ? InvisibleAlpha : 1f; }
	}

	private void SetAlpha(float alpha)
	{
		foreach (var r in renderers)
		{
			if (r == null) continue;
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
	}

	/// <summary>
	/// Before Start the type is only stored; Start applies the boosts.
	/// </summary>
	public void SetChampion(EnemyChampionTypes type)
	{
		float ratio = Health / MaxHealth;
		isChampion = true;
		championType = type;
		if (started)
		{
			ApplyChampion();
			damageTaken = (1f - ratio) * MaxHealth;
		}
	}

	/// <summary>
	/// Damage, speed and scale boosts and the tint; the health boost is part of MaxHealth.
	/// </summary>
	private void ApplyChampion()
	{
		DamageMultiplier *= GameGlobals.Champion_DamageBoost(championType);
		speedMultiplier.MulValue(GameGlobals.Champion_SpeedBoost(championType));
		transform.localScale *= GameGlobals.Champion_Scale(championType);
		Color tint = GameGlobals.GetChampionTint(championType);
		foreach (var r in renderers)
		{
			if (r != null)
				r.material.SetColor("_ChampionTint", tint);
		}
	}

	/// <summary>
	/// The outline shows only when the player's HighlightEnemies setting is on.
	/// </summary>
	public void SetOutline(bool outline)
	{
		bool show = outline && (GameConfig.Instance == null || GameConfig.GameConfigSection.HighlightEnemies);
		foreach (var r in renderers)
		{
			if (r != null)
				r.material.SetFloat("_Outline", show ? 1f : 0f);
		}
	}

	public void SetIsSpawn(string parentId)
	{
		isSpawn = true;
		this.parentId = parentId;
	}

	/// <summary>
	/// Starts or renews a state effect. Without a duration it lasts the GameGlobals time scaled by
	/// the player's StateEffectDurationFactor. Poison hurts once a second for that many seconds;
	/// slowdown and freeze scale SpeedMultiplier while they last.
	/// </summary>
	public void ApplyState(EnemyStateEffects effect, IDamageSource source = null, float duration = 0f)
	{
		if (state != EnemyState.Alive || effect == EnemyStateEffects.None)
			return;

		if (duration <= 0f)
			duration = GameGlobals.StateEffectDuration(effect, StageScript.Instance.PlayerLogic.StateEffectDurationFactor);

		if (effect == EnemyStateEffects.Poison)
		{
			if (poisonTicks == 0)
				nextPoisonTick = Time.time + 1f;
			poisonTicks = Mathf.Max(poisonTicks, Mathf.RoundToInt(duration));
			poisonSource = source;
			return;
		}

		if (!stateBuffs.ContainsKey(effect))
		{
			BuffFloat buff = new BuffFloat(BuffTypes.Multiplicative, GameGlobals.StateEffectSpeedModifier(effect));
			stateBuffs.Add(effect, buff);
			speedMultiplier.AddBuff(buff);
		}
		stateEnds[effect] = Time.time + duration;
	}

	private void UpdateStates()
	{
		if (poisonTicks > 0 && Time.time >= nextPoisonTick)
		{
			poisonTicks--;
			nextPoisonTick += 1f;
			float damage = GameGlobals.StateEffectDamagePerSecond(EnemyStateEffects.Poison);
			TakeDamage(new DamageStruct(Teams.Player, damage, Vector3.zero, transform.position, 0, poisonSource, EnemyStateEffects.None), true);
		}

		foreach (var effect in new List<EnemyStateEffects>(stateEnds.Keys))
		{
			if (Time.time >= stateEnds[effect])
				EndState(effect);
		}
	}

	private void EndState(EnemyStateEffects effect)
	{
		stateEnds.Remove(effect);
		BuffFloat buff;
		if (stateBuffs.TryGetValue(effect, out buff))
		{
			speedMultiplier.RemoveBuff(buff);
			stateBuffs.Remove(effect);
		}
	}
}
