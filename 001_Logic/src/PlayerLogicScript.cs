/*
 * Holds the player's combat and progression state and applies every change to it. Update, skipped
 * while paused or dead, counts down invulnerability and temporary buffs, regenerates or drains the
 * mana pools and health, ticks poison and runs the amulet. Damage arrives as the Hurt message and
 * passes dodge, armour, mana shield and death save; it can end in Die, which raises OnDie at most
 * once. Temporary buffs expire by time, and wave buffs come off when the room fight reported by
 * the stage's OnStartRoomFight clears. Init and SetLevel rely on the pools and counters Awake
 * creates.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.Amulets;
using Logic.Buffs;
using Logic.CharacterClasses;
using Lorrevia.Utils;
using UnityEngine;

/// <summary>
/// The player's state on the "Player" object: health and mana pools, experience and level, the
/// buffed stats that perks, shrines, amulets and room modifiers change, damage taken through the
/// Hurt message, pickups, the amulet and the weapons' hits.
/// </summary>
[RequireComponent(typeof(PlayerMoveScript))]
public class PlayerLogicScript : MonoBehaviour
{
	/// <summary>
	/// A buff that is taken off its value again when Duration runs out. Adding it again restarts
	/// the time.
	/// </summary>
	public class TemporaryBuffData
	{
		public BuffFloat Buff;
		public float Duration;

		internal BuffedFloat target;
		/// <summary>
		/// Seconds left. It is reset to Duration each time AddTemporaryBuff takes this data and is
		/// counted down in Update, which removes the buff at 0.
		/// </summary>
		internal float timeLeft;

		public TemporaryBuffData(BuffedFloat target, BuffFloat buff, float duration)
		{
			this.target = target;
			Buff = buff;
			Duration = duration;
		}
	}

	/// <summary>
	/// Poison deals its damage in whole one-second steps rather than a little every frame.
	/// </summary>
	private const float PoisonTickTime = 1f;

	public int StartHealth = 100;
	public int StartMana = 100;
	public int StartManaFree = 40;

	private LimitedFloat2 health;
	private LimitedFloat2 manaFree;
	private LimitedFloat2 mana1;
	private LimitedFloat2 mana2;
	private LimitedFloat2 mana3;
	private LimitedInt experience;
	private LimitedInt level;

	public LimitedFloat2 Health { get { return health; } }
	public LimitedFloat2 ManaFree { get { return manaFree; } }
	public LimitedFloat2 Mana1 { get { return mana1; } }
	public LimitedFloat2 Mana2 { get { return mana2; } }
	public LimitedFloat2 Mana3 { get { return mana3; } }
	public LimitedInt Experience { get { return experience; } }

	/// <summary>
	/// Zero-based: 0 is shown as level 1.
	/// </summary>
	public LimitedInt Level { get { return level; } }

	public BuffedFloat MoveSpeed = new BuffedFloat(6f);
	public BuffedFloat SprintSpeedFactor = new BuffedFloat(1.6f);
	public BuffedFloat DamageBoost = new BuffedFloat(1f);
	public BuffedFloat ArmorEffectiveness = new BuffedFloat(1f);
	public BuffedFloat PickupExpMultiplier = new BuffedFloat(1f);
	public BuffedFloat PickupHealthMultiplier = new BuffedFloat(1f);
	public BuffedFloat PickupManaMultiplier = new BuffedFloat(1f);
	public BuffedFloat PickupAttrackDistance = new BuffedFloat(5f);
	public BuffedFloat PickupDisappearTimeFactor = new BuffedFloat(1f);
	public BuffedFloat EnemyDropRateFactor = new BuffedFloat(1f);
	public BuffedFloat EnemyDropAmountFactor = new BuffedFloat(1f);
	public BuffedFloat EnemySpeedFactor = new BuffedFloat(1f);
	public BuffedFloat HealthDropRate = new BuffedFloat(1f);
	public BuffedFloat HealthRegeneration = new BuffedFloat(0f);
	public BuffedFloat ManaFreeRegenerationMultiplier = new BuffedFloat(1f);
	public BuffedFloat ManaRegenerationFromDamage = new BuffedFloat(0f);
	public BuffedFloat ManaShieldFactor = new BuffedFloat(0f);
	public BuffedFloat AmuletChargeRate = new BuffedFloat(1f);
	public BuffedFloat ChampionSpawnRate = new BuffedFloat(1f);
	public BuffedFloat ChampionDropRate = new BuffedFloat(1f);
	public BuffedFloat StateEffectDurationFactor = new BuffedFloat(1f);
	public BuffedFloat AlternateFireManaUsage = new BuffedFloat(1f);
	public BuffedFloat ScoreDropsExperience = new BuffedFloat(0f);

	public float LevelUpHealthMultiplier = 1f;
	public float LevelUpManaMultiplier = 1f;
	public float LevelUpFreeManaMultiplier = 1f;
	public float LevelUpPerks = 1f;
	public float FightStartHealthRegeneration;
	public float FightStartManaRegeneration;
	public float LifeDrainFactor;
	public float IgnoreWoundsChance;
	public float ExperienceDropRate = 1f;
	public float RoomThreatFactor = 1f;
	public float RoomHealthFactor = 1f;
	public float RoomModifierChanceFactor = 1f;
	public float HazardRoomChanceFactor = 1f;
	public float TreasureSpawnFactor = 1f;
	public float WeaponSwitchSpeed = 1f;
	/// <summary>
	/// Number of perks offered at each level-up choice; PerkChoiceScript passes it to
	/// GetRandomPerks.
	/// </summary>
	public int PerkSelection = 3;

	private BuffedFloat[] fireRateFactors;
	private BuffedFloat[] categoryDamageBoosts;
	private BuffedFloat[] categoryManaUsageFactors;
	private BuffedFloat[] manaRegenerationMultipliers;
	/// <summary>
	/// Plain floats indexed by (int)WeaponCategories. They all start at 0, so no weapon returns
	/// mana until IncManaDrainFactor raises its category.
	/// </summary>
	private float[] manaDrainFactors = new float[4];

	/// <summary>
	/// Each buff is kept paired with the value it was added to, so Fight_OnClear can take every
	/// buff off the right value.
	/// </summary>
	private List<KeyValuePair<BuffedFloat, BuffFloat>> waveBuffs = new List<KeyValuePair<BuffedFloat, BuffFloat>>();
	private List<TemporaryBuffData> temporaryBuffs = new List<TemporaryBuffData>();

	private bool isAlive = true;
	private bool hasKey;
	/// <summary>
	/// One-shot: TakeDamage clears it when it saves the player.
	/// </summary>
	private bool deathSave;
	/// <summary>
	/// Until a hit gets past Hurt's first checks, CanShoot always allows firing and UseAmmo spends
	/// nothing.
	/// </summary>
	private bool infiniteManaUntilHit;
	/// <summary>
	/// Counted down in Update; SetTemporalInvulnerability can only lengthen it.
	/// </summary>
	private float invulnerabilityTimeLeft;
	private bool alwaysSpawnTreasure;
	private bool spawnGoodTreasure;
	private bool goodShrineEffects;
	private bool loreGrantsLevelUp;
	private bool equalizeAmmo;
	private bool allowDistributeAmmo;

	private float poisonTimeLeft;
	private float poisonTickTime;
	/// <summary>
	/// Kept to report each poison tick back to the attacker; every new poison hit replaces it.
	/// </summary>
	private IDamageSource poisonSource;

	private PlayerAmulet currentAmulet;
	private PlayerPerks playerPerks;
	private PlayerMoveScript playerMove;
	/// <summary>
	/// The fight whose OnClear this script listens to, kept so the handler can be moved to a later
	/// fight or removed in OnDestroy.
	/// </summary>
	private FightScript currentFight;

	public event Action OnDie;
	public event Action<DamageStruct> OnHurt;
	public event Action<float> OnPeriodicHurt;
	public event Action<IPickupScript> OnPickup;
	public event Action<bool> OnKeyChange;
	public event Action<PlayerAmulet> OnAmuletChange;
	public event Action<int> OnAmuletChargeValueChange;
	public event Action<float> OnAmuletDischargeValueChange;
	public event Action<PlayerAmulet> OnUseAmulet;

	/// <summary>
	/// The class the player was built for (Init).
	/// </summary>
	public CharacterClass CharacterClass { get; private set; }

	/// <summary>
	/// The run's score.
	/// </summary>
	public Scoring Scoring { get; private set; }

	public PlayerPerks PlayerPerks { get { return playerPerks; } }

	public PlayerAmulet CurrentAmulet { get { return currentAmulet; } }

	public int CurrentAmuletCharge
	{
		get { return currentAmulet != null ? currentAmulet.CurrentCharge : 0; }
	}

	public bool IsAlive { get { return isAlive; } }

	public bool CanMove { get { return playerMove.CanMove; } }

	public bool HasKey
	{
		get { return hasKey; }
		set
		{
			// Setting the value it already has raises no OnKeyChange.
			if (hasKey == value)
				return;
			hasKey = value;
			if (OnKeyChange != null)
				OnKeyChange(hasKey);
		}
	}

	public bool IsInvulnerable { get { return invulnerabilityTimeLeft > 0f; } }
	public float InvulnerabilityTimeLeft { get { return invulnerabilityTimeLeft; } }
	public bool InfiniteManaUntilHit { get { return infiniteManaUntilHit; } }

	/// <summary>
	/// True while every mana weapon category costs nothing to fire.
	/// </summary>
	public bool HasInfiniteAmmo
	{
		get
		{
			// Each category's buffed value is compared with 0. The free category is not checked.
			return CategoryManaUsageFactor(WeaponCategories.Mana1) <= 0f &&
				   CategoryManaUsageFactor(WeaponCategories.Mana2) <= 0f &&
				   CategoryManaUsageFactor(WeaponCategories.Mana3) <= 0f;
		}
	}

	public bool AlwaysSpawnTreasure { get { return alwaysSpawnTreasure; } }
	public bool SpawnGoodTreasure { get { return spawnGoodTreasure; } }
	public bool GoodShrineEffects { get { return goodShrineEffects; } }

	void Awake()
	{
		playerMove = GetComponent<PlayerMoveScript>();

		health = new LimitedFloat2(StartHealth);
		manaFree = new LimitedFloat2(StartManaFree);
		mana1 = new LimitedFloat2(StartMana);
		mana2 = new LimitedFloat2(StartMana);
		mana3 = new LimitedFloat2(StartMana);
		// The level is zero-based, so the cap MaxPlayerLevel - 1 is the last level.
		level = new LimitedInt(0, GameGlobals.MaxPlayerLevel - 1);
		// This is the experience cap for level 0. It needs StageScript.Instance at Awake, and Init
		// and SetLevel recompute it later.
		experience = new LimitedInt(0, GameGlobals.GetNextExperienceValue(0, StageScript.Instance.Difficulty));

		fireRateFactors = NewCategoryValues(1f, 1f);
		categoryDamageBoosts = NewCategoryValues(1f, 1f);
		categoryManaUsageFactors = NewCategoryValues(1f, 1f);
		// Only the free pool regenerates unless something raises the others.
		manaRegenerationMultipliers = NewCategoryValues(1f, 0f);
		// This replaces the free slot with ManaFreeRegenerationMultiplier itself. Buffs on that
		// public field and ManaRegenerationMultiplier(Free) therefore act on one object.
		manaRegenerationMultipliers[(int)WeaponCategories.Free] = ManaFreeRegenerationMultiplier;

		Scoring = new Scoring();
		playerPerks = new PlayerPerks();
	}

	/// <summary>
	/// Called by the stage right after creating the player, before the class is applied.
	/// </summary>
	public void Init(CharacterClass characterClass, GameDifficulty difficulty)
	{
		CharacterClass = characterClass;
		// Only the cap is recomputed for the given difficulty; the level and experience values
		// stay as they are.
		experience.MaxValue = GameGlobals.GetNextExperienceValue(level.Value, difficulty);
	}

	/// <summary>
	/// Restores a saved level and experience without the level-up gains, which the saved pools
	/// already hold.
	/// </summary>
	public void SetLevel(int level, int experience)
	{
		// The level is set first so the cap is recomputed for the restored level. Experience is
		// assigned last, so it is held against that cap rather than the level-0 one.
		this.level.Value = level;
		this.experience.MaxValue = GameGlobals.GetNextExperienceValue(this.level.Value, StageScript.Instance.Difficulty);
		this.experience.Value = experience;
	}

	private static BuffedFloat[] NewCategoryValues(float free, float mana)
	{
		return new BuffedFloat[] { new BuffedFloat(free), new BuffedFloat(mana), new BuffedFloat(mana), new BuffedFloat(mana) };
	}

	void Start()
	{
		StageScript.Instance.OnStartRoomFight += Stage_OnStartRoomFight;
	}

	void OnDestroy()
	{
		if (StageScript.HasInstance)
		{
			StageScript.Instance.OnStartRoomFight -= Stage_OnStartRoomFight;
		}
		if (currentFight != null)
		{
			currentFight.OnClear -= Fight_OnClear;
		}
	}

	void Update()
	{
		// While paused or dead, no timer, regeneration, poison or amulet input advances.
		if (StageScript.Instance.IsPaused || !isAlive)
			return;

		float dt = Time.deltaTime;

		if (invulnerabilityTimeLeft > 0f)
		{
			invulnerabilityTimeLeft = Mathf.Max(0f, invulnerabilityTimeLeft - dt);
		}

		// The loop runs backwards so RemoveAt doesn't shift entries that are still to be visited.
		for (int i = temporaryBuffs.Count - 1; i >= 0; i--)
		{
			TemporaryBuffData data = temporaryBuffs[i];
			data.timeLeft -= dt;
			if (data.timeLeft <= 0f)
			{
				data.target.RemoveBuff(data.Buff);
				temporaryBuffs.RemoveAt(i);
			}
		}

		// Mana comes back at ManaRegenerationRate points a second times each pool's multiplier;
		// a negative multiplier drains the pool.
		for (WeaponCategories cat = WeaponCategories.Free; cat <= WeaponCategories.Mana3; cat++)
		{
			float rate = GameGlobals.ManaRegenerationRate * ManaRegenerationMultiplier(cat);
			LimitedFloat2 mana = GetMana(cat);
			// A positive rate only fills a pool that isn't full, and a negative one only drains a
			// pool above 0. A multiplier of 0, where weapon pools start, changes nothing. A
			// multiplier of 0.5 gives half of ManaRegenerationRate per second.
			if (rate > 0f && !mana.IsMaxedOut || rate < 0f && mana.Value > 0f)
			{
				mana.Value += rate * dt;
			}
		}

		// Negative regeneration drains even at full health and can kill. Positive regeneration
		// only fills health that isn't full.
		if (HealthRegeneration < 0f || HealthRegeneration > 0f && !health.IsMaxedOut)
		{
			health.Value += HealthRegeneration * dt;
			if (health.Value <= 0f)
			{
				Die();
				// Return so that neither poison nor the amulet runs on the dead player this frame.
				return;
			}
		}

		if (poisonTimeLeft > 0f)
		{
			UpdatePoison(dt);
			// A poison tick can kill, and the amulet must not fire after that.
			if (!isAlive)
				return;
		}

		if (currentAmulet != null)
		{
			currentAmulet.Update();
			// The amulet updates every frame, but it is used only when charged, while the player
			// can move and the amulet input is pressed.
			if (CanMove && playerMove.InputGroup.IsPressed(PlayerMoveScript.AmuletInput) && currentAmulet.IsCharged)
			{
				UseAmulet();
			}
		}
	}

	#region Stats

	public BuffedFloat GetFireRateFactor(WeaponCategories category)
	{
		return fireRateFactors[(int)category];
	}

	public void SetFireRateFactor(WeaponCategories category, float factor)
	{
		fireRateFactors[(int)category].SetValue(factor);
	}

	public void IncFireRateFactor(WeaponCategories category, float amount)
	{
		fireRateFactors[(int)category].IncValue(amount);
	}

	public BuffedFloat CategoryDamageBoost(WeaponCategories category)
	{
		return categoryDamageBoosts[(int)category];
	}

	public BuffedFloat CategoryManaUsageFactor(WeaponCategories category)
	{
		return categoryManaUsageFactors[(int)category];
	}

	/// <summary>
	/// For Free this is ManaFreeRegenerationMultiplier itself.
	/// </summary>
	public BuffedFloat ManaRegenerationMultiplier(WeaponCategories category)
	{
		return manaRegenerationMultipliers[(int)category];
	}

	public void IncManaRegenerationMultiplier(WeaponCategories category, float amount)
	{
		manaRegenerationMultipliers[(int)category].IncValue(amount);
	}

	/// <summary>
	/// Share of the damage a weapon of that category deals that comes back as its mana.
	/// </summary>
	public void IncManaDrainFactor(WeaponCategories category, float amount)
	{
		// This is a plain sum, so calls stack: adding 0.1 twice gives 0.2.
		manaDrainFactors[(int)category] += amount;
	}

	public void IncMaxMana(WeaponCategories category, int amount)
	{
		// Only the maximum grows; the current value is left as it is.
		GetMana(category).MaxValue += amount;
	}

	public void IncSpeed(float amount)
	{
		MoveSpeed.IncValue(amount);
	}

	public void MulSpeed(float factor)
	{
		MoveSpeed.MulValue(factor);
	}

	public LimitedFloat2 GetMana(WeaponCategories category)
	{
		switch (category)
		{
			case WeaponCategories.Mana1: return mana1;
			case WeaponCategories.Mana2: return mana2;
			case WeaponCategories.Mana3: return mana3;
			// Free, and any category not listed, falls back to the free pool.
			default: return manaFree;
		}
	}

	public void SetAlwaysSpawnTreasure(bool value)
	{
		alwaysSpawnTreasure = value;
	}

	public void SetSpawnGoodTreasure(bool value)
	{
		spawnGoodTreasure = value;
	}

	public void SetGoodShrineEffects(bool value)
	{
		goodShrineEffects = value;
	}

	public void SetLoreGrantsLevelUp(bool value)
	{
		loreGrantsLevelUp = value;
	}

	public void SetEqualizeAmmo(bool value)
	{
		equalizeAmmo = value;
	}

	public void SetAllowDistributeAmmo(bool value)
	{
		allowDistributeAmmo = value;
	}

	public void EnableDeathSave()
	{
		deathSave = true;
	}

	public void EnableInfiniteManaUntilHit()
	{
		infiniteManaUntilHit = true;
	}

	public void SetTemporalInvulnerability(float seconds)
	{
		// Keeps the longer of the remaining time and the new time, so a short grant never cuts a
		// longer one.
		invulnerabilityTimeLeft = Mathf.Max(invulnerabilityTimeLeft, seconds);
	}

	#endregion

	#region Buff lifetimes

	/// <summary>
	/// The buff holds until the current (or next) room fight is cleared.
	/// </summary>
	public void AddWaveBuff(BuffedFloat value, BuffFloat buff)
	{
		// The buff takes effect at once and stays until the next Fight_OnClear, even when it is
		// given before any fight has started.
		value.AddBuff(buff);
		waveBuffs.Add(new KeyValuePair<BuffedFloat, BuffFloat>(value, buff));
	}

	public TemporaryBuffData AddTemporaryBuff(BuffedFloat value, BuffFloat buff, float seconds)
	{
		TemporaryBuffData data = new TemporaryBuffData(value, buff, seconds);
		AddTemporaryBuff(data);
		return data;
	}

	public void AddTemporaryBuff(TemporaryBuffData data)
	{
		// A buff already on the value is not added twice; only its final value is recomputed.
		if (data.target.HasBuff(data.Buff))
		{
			data.target.UpdateFinalValue();
		}
		else
		{
			data.target.AddBuff(data.Buff);
		}

		// The timer restarts at the full Duration on every call.
		data.timeLeft = data.Duration;
		// Contains compares the data object itself, so the same instance is listed once.
		if (!temporaryBuffs.Contains(data))
		{
			temporaryBuffs.Add(data);
		}
	}

	/// <summary>
	/// Every fight start refills the share of health and mana that FightStart*Regeneration give,
	/// and the wave buffs are taken off when that fight clears.
	/// </summary>
	private void Stage_OnStartRoomFight(RoomScript room, FightScript fight)
	{
		// The OnClear handler moves from any earlier fight to the new one, so only the newest
		// fight's clear takes the wave buffs off.
		if (currentFight != null)
		{
			currentFight.OnClear -= Fight_OnClear;
		}
		currentFight = fight;
		currentFight.OnClear += Fight_OnClear;

		// Example: with MaxValue 100 and FightStartHealthRegeneration 0.1, 10 health is added; at
		// 0 nothing changes.
		health.Value += health.MaxValue * FightStartHealthRegeneration;
		// Only the three weapon pools are refilled, not the free one.
		for (WeaponCategories cat = WeaponCategories.Mana1; cat <= WeaponCategories.Mana3; cat++)
		{
			LimitedFloat2 mana = GetMana(cat);
			mana.Value += mana.MaxValue * FightStartManaRegeneration;
		}
	}

	private void Fight_OnClear(FightScript fight)
	{
		// The handler unsubscribes itself, and the reference is dropped so OnDestroy has nothing
		// left to unhook.
		fight.OnClear -= Fight_OnClear;
		currentFight = null;

		foreach (KeyValuePair<BuffedFloat, BuffFloat> waveBuff in waveBuffs)
		{
			waveBuff.Key.RemoveBuff(waveBuff.Value);
		}
		// The list is cleared after removal so a later clear doesn't remove the same buffs again.
		waveBuffs.Clear();
	}

	#endregion

	#region Combat

	private float ManaCost(WeaponCategories category, float mana, bool alternate)
	{
		// Example: base mana 10 with a category factor of 0.5 and an alternate factor of 2 costs
		// 10.
		float cost = mana * CategoryManaUsageFactor(category);
		if (alternate)
		{
			cost *= AlternateFireManaUsage;
		}
		return cost;
	}

	public bool CanShoot(WeaponCategories category, float mana, bool alternate)
	{
		if (infiniteManaUntilHit)
			return true;

		// A shot needs the whole cost on hand: 4 mana cannot pay a cost of 5.
		return GetMana(category).Value >= ManaCost(category, mana, alternate);
	}

	public void UseAmmo(WeaponCategories category, float mana, bool alternate)
	{
		if (infiniteManaUntilHit)
			return;

		GetMana(category).Value -= ManaCost(category, mana, alternate);
	}

	/// <summary>
	/// A hit without damage (a periodic hit) changes nothing here.
	/// </summary>
	public void AddWeaponHit(WeaponScript weapon)
	{
	}

	public void AddWeaponHit(WeaponScript weapon, float damage)
	{
		AddWeaponDamage(weapon, damage);
	}

	/// <summary>
	/// Damage dealt charges the amulet, heals by LifeDrainFactor and gives the weapon's pool its
	/// drain share.
	/// </summary>
	public void AddWeaponDamage(WeaponScript weapon, float damage)
	{
		if (!isAlive)
			return;

		if (currentAmulet != null)
		{
			// Example: 30 damage at an AmuletChargeRate of 1.5 gives 45 charge; fractions are
			// rounded to whole charge.
			currentAmulet.IncCharge(Mathf.RoundToInt(damage * AmuletChargeRate));
		}

		if (LifeDrainFactor > 0f)
		{
			health.Value += damage * LifeDrainFactor;
		}

		// Example: with a drain of 0.1, a 50-damage hit returns 5 mana to the firing weapon's
		// pool.
		float drain = manaDrainFactors[(int)weapon.weaponCategory];
		if (drain > 0f)
		{
			GetMana(weapon.weaponCategory).Value += damage * drain;
		}
	}

	/// <summary>
	/// Received through SendMessageUpwards from attacks, traps and explosions. The player's own
	/// team does not hurt it.
	/// </summary>
	void Hurt(DamageStruct damage)
	{
		// A hit that is dropped here has no effect at all, and infiniteManaUntilHit stays on.
		if (!isAlive || damage.Team == Teams.Player || IsInvulnerable)
			return;

		// A dodged hit likewise keeps infinite mana and applies no state effect.
		if (IgnoreWoundsChance > 0f && GameMath.Random.RollDice(IgnoreWoundsChance))
			return;

		// Armour divides the damage: an effectiveness of 2 halves a 20-point hit to 10. The 0.01
		// floor keeps a zero or negative effectiveness from dividing by zero or flipping the sign.
		float amount = damage.Damage / Mathf.Max(0.01f, ArmorEffectiveness);

		// The shield takes its share from the held weapon's pool, two mana per health point.
		float shield = Mathf.Clamp01(ManaShieldFactor);
		if (shield > 0f)
		{
			LimitedFloat2 mana = GetMana(playerMove.CurrentWeaponCategory);
			// Absorption is capped by the mana on hand. Example with a conversion of 2: shield 0.5
			// on a 20-point hit wants 10 absorbed. With 6 mana only 3 is absorbed, which costs the
			// 6 mana and leaves 17 damage.
			float absorbed = Mathf.Min(amount * shield, mana.Value / GameGlobals.ManaShieldHealthConversion);
			mana.Value -= absorbed * GameGlobals.ManaShieldHealthConversion;
			amount -= absorbed;
		}

		infiniteManaUntilHit = false;

		// Mana gained from damage uses the amount left after armour and shield.
		if (ManaRegenerationFromDamage != 0f)
		{
			for (WeaponCategories cat = WeaponCategories.Mana1; cat <= WeaponCategories.Mana3; cat++)
			{
				GetMana(cat).Value += amount * ManaRegenerationFromDamage;
			}
		}

		if (damage.StateEffect == EnemyStateEffects.Poison)
		{
			// A new poison hit restarts the duration rather than stacking; the tick counter
			// carries on from where it was.
			poisonTimeLeft = GameGlobals.StateEffectDuration(EnemyStateEffects.Poison, 1f);
			poisonSource = damage.Source;
		}
		else if (damage.StateEffect != EnemyStateEffects.None)
		{
			// Other effects slow movement through a multiplicative MoveSpeed buff for the effect's
			// duration. Each hit creates a new BuffFloat, so each hit is a separate temporary
			// entry.
			AddTemporaryBuff(MoveSpeed, new BuffFloat(BuffTypes.Multiplicative, GameGlobals.StateEffectSpeedModifier(damage.StateEffect)),
				GameGlobals.StateEffectDuration(damage.StateEffect, 1f));
		}

		// DidHurt and OnHurt run after this even when the death save caught the blow.
		TakeDamage(amount);

		if (damage.Source != null)
		{
			damage.Source.DidHurt(gameObject, damage);
		}

		if (OnHurt != null)
			OnHurt(damage);

		// The death check comes after the events, so listeners see the hit before OnDie.
		if (health.Value <= 0f)
		{
			Die();
		}
	}

	/// <summary>
	/// A death save turns a killing blow into one health point and a short invulnerability.
	/// </summary>
	private void TakeDamage(float amount)
	{
		// Example: at 10 health an 8-point hit goes through. A 10 or 15-point hit instead leaves 1
		// health and starts the invulnerability.
		if (deathSave && amount >= health.Value)
		{
			deathSave = false;
			health.Value = 1f;
			SetTemporalInvulnerability(Logic.Perks.DeathPact.DeathPactInvencibilityTime);
			return;
		}

		health.Value -= amount;
	}

	private void UpdatePoison(float dt)
	{
		poisonTimeLeft -= dt;
		poisonTickTime += dt;
		// Damage comes once per accumulated second. Subtracting the tick time rather than zeroing
		// it keeps the leftover, so ticks don't drift with frame length.
		if (poisonTickTime < PoisonTickTime)
			return;

		poisonTickTime -= PoisonTickTime;
		float damage = GameGlobals.StateEffectDamagePerSecond(EnemyStateEffects.Poison) * PoisonTickTime;
		TakeDamage(damage);

		if (poisonSource != null)
		{
			poisonSource.DidPeriodicHurt(gameObject, new DamageStruct(Teams.Enemy, damage, Vector3.zero, transform.position, 0f, poisonSource, EnemyStateEffects.None));
		}

		if (OnPeriodicHurt != null)
			OnPeriodicHurt(damage);

		if (health.Value <= 0f)
		{
			Die();
		}
	}

	private void Die()
	{
		// This guard makes death happen once, even if several checks find health at 0.
		if (!isAlive)
			return;

		isAlive = false;
		poisonTimeLeft = 0f;

		if (OnDie != null)
			OnDie();
	}

	#endregion

	#region Pickups

	public bool CanPickup(PickupTypes type)
	{
		if (!isAlive)
			return false;

		switch (type)
		{
			case PickupTypes.Health:
				return !health.IsMaxedOut;
			case PickupTypes.Mana1:
			case PickupTypes.Mana2:
			case PickupTypes.Mana3:
				// With equalizing or distribution on, a mana drop can be taken while any weapon
				// pool isn't full.
				if (equalizeAmmo || allowDistributeAmmo)
				{
					return !mana1.IsMaxedOut || !mana2.IsMaxedOut || !mana3.IsMaxedOut;
				}
				return !GetMana(PickupCategory(type)).IsMaxedOut;
			default:
				return true;
		}
	}

	private static WeaponCategories PickupCategory(PickupTypes type)
	{
		// This relies on Mana1 to Mana3 being in the same order in both enums: a Mana2 pickup maps
		// to the Mana2 category.
		return WeaponCategories.Mana1 + (type - PickupTypes.Mana1);
	}

	/// <summary>
	/// Takes a drop by its rules and removes it; a refused drop goes back to waiting.
	/// </summary>
	public bool Pickup(PickupScript pickup)
	{
		if (!CanPickup(pickup.PickupType))
		{
			// A refused pickup is not destroyed; only its pick state is reset.
			pickup.ResetPickState();
			return false;
		}

		switch (pickup.PickupType)
		{
			case PickupTypes.Health:
				health.Value += pickup.Amount * PickupHealthMultiplier;
				break;
			case PickupTypes.Mana1:
			case PickupTypes.Mana2:
			case PickupTypes.Mana3:
				AddMana(PickupCategory(pickup.PickupType), pickup.Amount * PickupManaMultiplier);
				break;
			case PickupTypes.Experience:
			case PickupTypes.ScavengeItem:
				// Example: an Amount of 15 with a multiplier of 1.2 gives 18 experience.
				IncExperience(Mathf.RoundToInt(pickup.Amount * PickupExpMultiplier));
				break;
			case PickupTypes.Score:
				Scoring.IncPickups();
				if (ScoreDropsExperience > 0f)
				{
					IncExperience(Mathf.RoundToInt(ScoreDropsExperience * PickupExpMultiplier));
				}
				break;
		}

		RaisePickup(pickup);
		return true;
	}

	/// <summary>
	/// With equalized ammo every pool gets the amount; with distribution allowed what a full pool
	/// cannot take is shared by the others.
	/// </summary>
	private void AddMana(WeaponCategories category, float amount)
	{
		if (equalizeAmmo)
		{
			mana1.Value += amount;
			mana2.Value += amount;
			mana3.Value += amount;
			return;
		}

		LimitedFloat2 mana = GetMana(category);
		// rest is the part that overflows the pool. Example: 30 into a pool at 90/100 leaves a
		// rest of 20, and with distribution allowed each other pool gets 10.
		float rest = amount - (mana.MaxValue - mana.Value);
		mana.Value += amount;

		if (allowDistributeAmmo && rest > 0f)
		{
			for (WeaponCategories cat = WeaponCategories.Mana1; cat <= WeaponCategories.Mana3; cat++)
			{
				if (cat != category)
				{
					GetMana(cat).Value += rest / 2f;
				}
			}
		}
	}

	private void RaisePickup(IPickupScript pickup)
	{
		if (OnPickup != null)
			OnPickup(pickup);

		Destroy(pickup.gameObject);
	}

	/// <summary>
	/// The weapon held in that category is dropped; a weapon that was not the player's own drop
	/// brings WeaponPickAmmo mana.
	/// </summary>
	public void Pickup(WeaponPickupScript pickup, bool isPlayerDrop)
	{
		// An unknown weapon id does nothing, and the pickup stays in the world.
		WeaponDefinition definition = WeaponDefinitionManager.GetWeapon(pickup.WeaponId);
		if (definition == null)
			return;

		EquipWeapon(definition, true);
		if (!isPlayerDrop)
		{
			// Only weapons the player didn't drop bring mana, so dropping a weapon and taking it
			// back gives no ammo.
			GetMana(definition.WeaponCategory).Value += GameGlobals.WeaponPickAmmo;
		}

		RaisePickup(pickup);
	}

	public void Pickup(AmuletPickupScript pickup)
	{
		Amulet amulet = AmuletManager.GetAmulet(pickup.AmuletId);
		if (amulet == null)
			return;

		// EquipAmulet leaves any held amulet on the ground before setting the new one.
		EquipAmulet(amulet, pickup.Energy, true);
		RaisePickup(pickup);
	}

	public void PickupKey(KeyPickupScript pickup)
	{
		HasKey = true;
		RaisePickup(pickup);
	}

	/// <summary>
	/// Lore gives experience, or a level with the lore perk; the HUD shows the text on OnPickup.
	/// </summary>
	public void PickupLore(LorePickupScript pickup)
	{
		if (loreGrantsLevelUp)
		{
			LevelUp();
		}
		else
		{
			IncExperience(Mathf.RoundToInt(GameGlobals.LoreExperience(StageScript.Instance.CurrentLevel) * PickupExpMultiplier));
		}
		RaisePickup(pickup);
	}

	/// <summary>
	/// A found perk upgrades one perk of the deck; the HUD shows it on OnSinglePerkUpgraded.
	/// </summary>
	public void PickupPerk(PerkPickupScript pickup)
	{
		playerPerks.UpgradeSinglePerk(false);
		RaisePickup(pickup);
	}

	#endregion

	#region Progression

	/// <summary>
	/// Experience over the maximum carries into the next levels.
	/// </summary>
	public void IncExperience(int amount)
	{
		if (amount <= 0)
			return;

		Scoring.IncExperience(amount);
		experience.Value = experience.Value + amount;

		// Levels keep coming while experience is full and the level cap isn't reached; at the last
		// level the surplus stays where it is.
		while (experience.IsMaxedOut && !level.IsMaxedOut)
		{
			// Remainder is read before LevelUp changes the cap, then set as the start of the new
			// level.
			int rest = experience.Remainder;
			LevelUp();
			experience.Value = rest;
		}
	}

	public void LevelUp()
	{
		// At the last level nothing is gained, not even perk upgrades.
		if (level.IsMaxedOut)
			return;

		level.Value = level.Value + 1;
		experience.MaxValue = GameGlobals.GetNextExperienceValue(level.Value, StageScript.Instance.Difficulty);

		// Gains to the maximums are rounded to whole points; the gain to current health isn't.
		health.MaxValue += Mathf.RoundToInt(GameGlobals.LevelUpMaxHealthIncrease * LevelUpHealthMultiplier);
		health.Value += GameGlobals.LevelUpHealthIncrease * LevelUpHealthMultiplier;
		manaFree.MaxValue += Mathf.RoundToInt(GameGlobals.LevelUpMaxManaFreeIncrease * LevelUpFreeManaMultiplier);
		for (WeaponCategories cat = WeaponCategories.Mana1; cat <= WeaponCategories.Mana3; cat++)
		{
			GetMana(cat).MaxValue += Mathf.RoundToInt(GameGlobals.LevelUpMaxManaIncrease * LevelUpManaMultiplier);
		}

		// Adds LevelUpPerks per level to the upgrades that the perk choice spends.
		playerPerks.PerkUpgradesAvailable += LevelUpPerks;
	}

	public WeaponScript EquipWeapon(WeaponDefinition definition, bool dropOld)
	{
		return playerMove.AddWeapon(definition, dropOld);
	}

	/// <summary>
	/// With dropOld the amulet held before is left on the ground with its charge.
	/// </summary>
	public void EquipAmulet(Amulet amulet, int energy, bool dropOld)
	{
		if (currentAmulet != null && dropOld)
		{
			// The old amulet is placed one unit above the player and keeps its charge, so it can
			// be picked up again.
			GameObject drop = Instantiate(Resources.Load<GameObject>("Pickups/Amulet"), transform.position + new Vector3(0, 1, 0), Quaternion.identity) as GameObject;
			AmuletPickupScript pickup = drop.GetComponent<AmuletPickupScript>();
			pickup.AmuletId = currentAmulet.Amulet.Id;
			pickup.Init(true, currentAmulet.CurrentCharge);
		}
		// RemoveAmulet unhooks the old amulet's events before the new one is hooked, so the old
		// amulet's changes stop reaching this script's events.
		RemoveAmulet();

		currentAmulet = new PlayerAmulet(amulet, energy);
		currentAmulet.OnChargeValueChanged += Amulet_OnChargeValueChanged;
		currentAmulet.OnDischargeValueChanged += Amulet_OnDischargeValueChanged;

		// When an amulet was held, listeners get OnAmuletChange(null) from RemoveAmulet first,
		// then the new amulet.
		if (OnAmuletChange != null)
			OnAmuletChange(currentAmulet);
	}

	public void RemoveAmulet()
	{
		if (currentAmulet == null)
			return;

		currentAmulet.OnChargeValueChanged -= Amulet_OnChargeValueChanged;
		currentAmulet.OnDischargeValueChanged -= Amulet_OnDischargeValueChanged;
		currentAmulet = null;

		if (OnAmuletChange != null)
			OnAmuletChange(null);
	}

	private void UseAmulet()
	{
		currentAmulet.Use();
		if (OnUseAmulet != null)
			OnUseAmulet(currentAmulet);
	}

	private void Amulet_OnChargeValueChanged(int value)
	{
		if (OnAmuletChargeValueChange != null)
			OnAmuletChargeValueChange(value);
	}

	private void Amulet_OnDischargeValueChanged(float value)
	{
		if (OnAmuletDischargeValueChange != null)
			OnAmuletDischargeValueChange(value);
	}

	/// <summary>
	/// A shrine takes a share of the maximum: health must stay above it, mana must hold it.
	/// </summary>
	public bool CanPayShrineSacrifice(ShrineActualTypes type)
	{
		// Example: with a share of 0.25, 100 max health needs more than 25 health, while a mana
		// pool of max 100 needs at least 25.
		float share = GameGlobals.Shrine_SacrificeAmount(type);
		switch (type)
		{
			case ShrineActualTypes.Health:
				return health.Value > health.MaxValue * share;
			case ShrineActualTypes.Mana1:
			case ShrineActualTypes.Mana2:
			case ShrineActualTypes.Mana3:
				LimitedFloat2 mana = GetMana(WeaponCategories.Mana1 + (type - ShrineActualTypes.Mana1));
				return mana.Value >= mana.MaxValue * share;
			default:
				return true;
		}
	}

	#endregion
}
