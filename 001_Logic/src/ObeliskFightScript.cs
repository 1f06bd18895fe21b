/*
 * Runs a fight where obelisks must be broken while enemies spawn. StartFight sets weighted enemy
 * types, the threat cap and obelisk stats, then spawns obelisks and subscribes to their hurt and
 * destroy callbacks. Update spawns one enemy at a time, and only while Playing; obelisk damage
 * releases ammo drops in step with total obelisk health. Once all obelisks break, spawning stops,
 * three or fewer remaining enemies are outlined, and the fight ends when none remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorrevia.Utils;

public class ObeliskFightScript : FightScript
{
	/// <summary>
	/// ObelisksBroken still counts for IsPlaying but spawns nothing; Complete is set by EndFight.
	/// </summary>
	public enum WaveState
	{
		Idle,
		Playing,
		ObelisksBroken,
		Complete
	}

	public override FightTypes	FightType	{ get { return FightTypes.Obelisk; } }

	public override bool IsPlaying
	{
		get
		{
			return (waveState == WaveState.Playing) || (waveState == WaveState.ObelisksBroken);
		}
	}

	public override List<GameObject> EnemiesAlive
	{
		get
		{
			return goEnemiesAlive;
		}
	}

	public WaveState	waveState;

	/// <summary>
	/// Summed on every read over all obelisks, broken ones included.
	/// </summary>
	public float ObeliskHealth
	{
		get
		{
			float health = 0f;
			foreach (var obe in obelisks)
			{
				health += obe.GetComponent<ObeliskScript>().Health;
			}
			return health;
		}
	}

	/// <summary>
	/// Total starting health of all obelisks, the denominator of the drop ratio.
	/// </summary>
	public int initialObeliskHealth;

	public int initialObeliskExperience;
	/// <summary>
	/// Threat of living enemies, compared with the waveThreat cap before spawning.
	/// </summary>
	public int currentWaveThreat;
	public int waveThreat;
	/// <summary>
	/// After the obelisks break, the death handlers end the fight when this counter hits zero;
	/// ObeliskDestroyed checks the list count instead.
	/// </summary>
	public int enemiesAlive;

	/// <summary>
	/// Ammo drops already released, so each hurt spawns only the difference.
	/// </summary>
	private int dropCount;

	private float	lastSpawn;
	private float	lastDeath;

	private List<KeyValuePair<float, EnemyDefinition>>	waveEnemySpawns = new List<KeyValuePair<float, EnemyDefinition>>();
	public event Action<float>							OnObeliskHealthChange;
	public event Action<ObeliskFightScript, int>		OnWaveHealthChange;
	public event Action<ObeliskFightScript>				OnAllObelisksBroken;

	private List<GameObject>							goEnemiesAlive = new List<GameObject> ();
	private List<GameObject>							obelisks = new List<GameObject>();

	public List<GameObject> Obelisks
	{
		get { return obelisks; }
	}

	public override void StartFight ()
	{
		enemiesAlive = 0;
		waveEnemySpawns.Clear ();

		// Create monsters for the challenge
		int enemyVariations = GameGlobals.GetObeliskEnemyVariations(currentRoom.Random, StageScript.Instance.CurrentLevel);
		var spawnCats = GameGlobals.AvailableSpawnCategories;
		var enemyDefs = EnemyDefinitionManager.RandomEnemies(enemyVariations, spawnCats, StageScript.Instance.CurrentLevel, StageScript.Instance.Difficulty, currentRoom.Random);

		// Create weights
		foreach(var ed in enemyDefs)
		{
			float weight = GameGlobals.GetWaveEnemyRandomWeight(currentRoom.Random);
			waveEnemySpawns.Add(new KeyValuePair<float, EnemyDefinition>(weight, ed));

			// Loaded up front; SpawnEnemy loads the same path when instantiating.
			AssetCache.Load<GameObject>(ed.ResourcePath);
		}

		// How many obelisks?
		int obeliskCount = GameGlobals.GetObeliskCount(currentRoom.Random);

		// HP for obelisk
		int currentLevel = StageScript.Instance.CurrentLevel;
		int threatPerEnemy, obeliskLife, obeliskExperience;
		GameGlobals.GetObeliskFightDetails(currentLevel, StageScript.Instance.Difficulty, enemyDefs.Count, obeliskCount, out threatPerEnemy, out obeliskLife, out obeliskExperience);

		waveThreat = threatPerEnemy;
		initialObeliskHealth = obeliskCount * obeliskLife;
		initialObeliskExperience = obeliskCount * obeliskExperience;

		// Start and kick off!
		lastSpawn = Time.time;
		// Back-dated by the death wait so only the spawn interval delays the first enemy.
		lastDeath = Time.time - GameGlobals.Obelisk_EnemyDeathWait;

		//
		// Spawning the obelisks
		//
		GameObject prefab = Resources.Load<GameObject>("Obelisk");
		var pos = new List<Vector3>(obeliskCount);
		// One obelisk per position Pick writes into pos, all with the same life and experience.
		GameMath.Pick(currentRoom.ObeliskPositions, obeliskCount, pos);

		foreach (var p in pos)
		{
			var instance = GameObject.Instantiate(prefab, p, Quaternion.identity) as GameObject;
			var obelisk = instance.GetComponent<ObeliskScript>();
			obelisk.Init(obeliskLife, obeliskExperience);

			obelisks.Add(instance);

			obelisk.OnDestroy += ObeliskDestroyed;
			obelisk.OnHurt += ObeliskHurt;
		}

		waveState = WaveState.Playing;
	}

	private void ObeliskHurt(ObeliskScript obelisk)
	{
		// Amount of drops to recieve at this health ratio
		float health = ObeliskHealth;
		float ratio = health / (float)initialObeliskHealth;
		// With 600 total and 300 left the ratio is 0.5; if that yields 5 drops after 3 were
		// released, 2 is passed on.
		int drops = GameGlobals.ObeliskDropAmmoCount(ratio, initialObeliskExperience);
		StageScript.Instance.SpawnBossAmmoDrops(obelisk.transform.position + new Vector3(0f, 1f, 0f), drops - dropCount);
		dropCount = drops;
		if (OnObeliskHealthChange != null)
		{
			OnObeliskHealthChange(health);
		}
	}

	private void ObeliskDestroyed(ObeliskScript obelisk)
	{

		StageScript.Instance.SpawnObeliskDrops(obelisk.transform.position + new Vector3(0f, 1f, 0f), obelisk.Experience);

		bool allBroken = true;
		foreach (var obeliskObj in obelisks)
		{
			var obeliskScript = obeliskObj.GetComponent<ObeliskScript>();

			if (!obeliskScript.Destroyed)
			{
				allBroken = false;
			}
		}

		if (allBroken)
		{
			// Leaving Playing stops Update from spawning.
			waveState = WaveState.ObelisksBroken;
			if (OnAllObelisksBroken != null)
			{
				OnAllObelisksBroken (this);
			}

			// With no enemies left the fight ends now; otherwise the death handlers end it.
			if( goEnemiesAlive.Count <= 0 )
			{
				EndFight();
			}
			else if( goEnemiesAlive.Count <= 3 )
			{
				SetOutlines();
			}
		}
	}

	/// <summary>
	/// If no valid point exists nothing changes, lastSpawn included, so Update retries next frame.
	/// </summary>
	private void SpawnEnemy()
	{
		// Generate a random number from 0..sum(weights) and see which enemy we have hit
		var enemy = GameMath.Random.RandomSelect(waveEnemySpawns);

		var point = currentRoom.GetValidSpawnPoint(enemy);
		if (point.HasValue)
		{
			GameObject res = AssetCache.Load<GameObject>(enemy.ResourcePath);
			GameObject inst = GameObject.Instantiate(res, point.Value, Quaternion.identity) as GameObject;
			goEnemiesAlive.Add (inst);

			EnemyBehaviour enemyB = inst.GetComponent<EnemyBehaviour>();
			if( GameMath.Random.RollDice(GameGlobals.ChampionEnemyChance(StageScript.Instance.PlayerLogic.ChampionSpawnRate, StageScript.Instance.ChampionChanceBoost)) )
			{
				enemyB.SetChampion(GameGlobals.RandomChampionType(enemyB.DisallowFastChampion));
			}
			enemyB.OnDie += EnemyDead;

			// Counted only after a successful instantiate.
			currentWaveThreat += enemy.Threat;
			enemiesAlive++;
			lastSpawn = Time.time;

			StageScript.Instance.EnemySpawned(enemyB);
		}
	}

	private void SetOutlines()
	{
		foreach (var e in goEnemiesAlive)
		{
			// Skips objects Unity has already destroyed.
			if (e != null)
			{
				var script = e.GetComponent<EnemyBehaviour>();

				if (script != null)
				{
					script.SetOutline (true);
				}
			}
		}
	}

	/// <summary>
	/// Enemies added from outside count toward threat, the alive counter and the end checks; their
	/// deaths go to ExtraEnemyDead.
	/// </summary>
	public override GameObject AddExtraEnemy ( GameObject enemyObject )
	{
		goEnemiesAlive.Add (enemyObject);

		EnemyBehaviour enemyB = enemyObject.GetComponent<EnemyBehaviour>();
		if (enemyB != null)
		{
			currentWaveThreat += enemyB.Threat;
			enemyB.OnDie += ExtraEnemyDead;
		}

		enemiesAlive++;

		if ((waveState == WaveState.ObelisksBroken) && (goEnemiesAlive.Count <= 3))
		{
			SetOutlines();
		}

		return enemyObject;
	}

	public void ExtraEnemyDead(EnemyBehaviour enemy, bool suicide)
	{
		// The death wait restarts only if the wave was over its cap: with cap 10, threat 12 and a
		// dying enemy worth 3, the next spawn waits; from threat 8 it would not.
		if (currentWaveThreat > waveThreat)
		{
			lastDeath = Time.time;
		}
		currentWaveThreat -= enemy.Threat;
		if (OnWaveHealthChange != null)
		{
			OnWaveHealthChange ( this, currentWaveThreat );
		}

		enemiesAlive--;

		// Remove form alive list
		goEnemiesAlive.Remove(enemy.gameObject);

		// Suicides leave no drops.
		if (!suicide)
		{
			StageScript.Instance.SpawnExtraEnemyDrops(enemy.transform.position + new Vector3 (0f, 1f, 0f), enemy.Threat);
		}

		if (waveState == WaveState.ObelisksBroken)
		{
			if (goEnemiesAlive.Count <= 3)
			{
				SetOutlines();
			}

			if (enemiesAlive == 0)
			{
				EndFight();
			}
		}
	}

	/// <summary>
	/// Mirrors ExtraEnemyDead, but drops go through SpawnEnemyDrops with the champion flag.
	/// </summary>
	public void EnemyDead(EnemyBehaviour enemy, bool suicide)
	{
		if (currentWaveThreat > waveThreat)
		{
			lastDeath = Time.time;
		}
		currentWaveThreat -= enemy.Threat;
		if (OnWaveHealthChange != null)
		{
			OnWaveHealthChange ( this, currentWaveThreat );
		}

		enemiesAlive--;

		// Remove form alive list
		goEnemiesAlive.Remove(enemy.gameObject);

		if (!suicide)
		{
			StageScript.Instance.SpawnEnemyDrops(enemy.transform.position + new Vector3 (0f, 1f, 0f), enemy.Threat, enemy.IsChampion, false);
		}
		if (waveState == WaveState.ObelisksBroken)
		{
			if (goEnemiesAlive.Count <= 3)
			{
				SetOutlines();
			}

			if (enemiesAlive == 0)
			{
				EndFight();
			}
		}
	}

	public override void EndFight()
	{
		// Runs InvokeClear once even if the obelisk and enemy paths both call EndFight.
		if (waveState != WaveState.Complete)
		{
			InvokeClear();
			waveState = WaveState.Complete;
		}
	}

	private void Update()
	{
		switch (waveState)
		{
		case WaveState.Playing:
			// At most one spawn per frame, while all four limits allow it.
			if ((currentWaveThreat < waveThreat) &&
				((Time.time - lastSpawn) > GameGlobals.Obelisk_SpawnInterval) &&
				((Time.time - lastDeath) > GameGlobals.Obelisk_EnemyDeathWait) &&
				(enemiesAlive < GameGlobals.MaxSimultaneousEnemies))
			{
				SpawnEnemy();
			}
			break;
		}
	}
}
