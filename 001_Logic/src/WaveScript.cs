using UnityEngine;
using System.Collections.Generic;
using Logic.RoomModifier;

/// <summary>
/// Runs one room fight: spawns enemies until their summed threat uses up waveHealth, and completes
/// only when that budget is spent and every enemy is dead.
/// </summary>
public class WaveScript : FightScript
{
    public enum WaveState
    {
        Idle,
        Playing,
        Complete
    }
    
    /// <summary>
    /// Starts Idle so Update spawns nothing before StartFight.
    /// </summary>
    protected WaveState waveState = WaveState.Idle;
    /// <summary>
    /// Remaining threat budget; each spawn subtracts its threat, so it can go negative once the
    /// last spawn overshoots.
    /// </summary>
    public int waveHealth;
    public int initialWaveHealth;
    /// <summary>
    /// Threat of enemies currently alive; spawning stops while this is at or above waveThreat.
    /// </summary>
    public int currentWaveThreat;
    public int waveThreat;
    public int enemiesAlive;
    
    private RoomModifier roomModifier;

    protected float lastSpawn;
    protected float lastDeath;

    protected List<KeyValuePair<float, EnemyDefinition>> waveEnemySpawns = new List<KeyValuePair<float, EnemyDefinition>>();
    
    public event System.Action<int, int> OnWaveHealthChange;
        
    public override FightTypes FightType {
        get { return FightTypes.Wave; }
    }
    
    public override bool IsPlaying {
        get { return waveState == WaveState.Playing; }
    }
    
    private List<GameObject> goEnemiesAlive = new List<GameObject>();
    public override List<GameObject> EnemiesAlive {
        get { return goEnemiesAlive; }
    }
    
    void Awake() {
    }
    
    public RoomModifier RoomModifier {
        get { return roomModifier; }
    }
    
    /// <summary>
    /// Every random roll here goes through currentRoom.Random, so the same room seed gives the same
    /// enemies, weights and modifier; SpawnEnemy's own choices use the global random instead.
    /// </summary>
    public override void StartFight()
    {
        enemiesAlive = 0;
        
        waveEnemySpawns.Clear();
        
        // To generate threats, start by computing how many enemy types we want
        int enemyVariations = GameGlobals.GetWaveEnemyVariations(currentRoom.Random, StageScript.Instance.CurrentLevel);
        
        // Generate list of available spawn categories
        List<EnemyCategories> availableCategories = GameGlobals.AvailableSpawnCategories;

        // Get the list of enemy defs we're using for this wave
        List<EnemyDefinition> waveEnemies = EnemyDefinitionManager.RandomEnemies(enemyVariations,
                                                                             availableCategories,
                                                                             StageScript.Instance.CurrentLevel,
                                                                             StageScript.Instance.Difficulty,
                                                                             currentRoom.Random);
        
        foreach (var enemyDef in waveEnemies)
        {
            // Get an equall chance but randomly on all defs
            float chance = GameGlobals.GetWaveEnemyRandomWeight(currentRoom.Random);
            // Each pick gets an independent random weight, so RandomSelect later favours some
            // types over others within the wave.
            waveEnemySpawns.Add(new KeyValuePair<float, EnemyDefinition>(chance, enemyDef));
            
            // Also preload the prefab now. Currently this is necessary because
            // while instantiating the object, OnEnable etc. can load content outside
            // the load content screen
            AssetCache.Load<GameObject>(enemyDef.ResourcePath);
        }
		
		int level = StageScript.Instance.CurrentLevel;
        int wt, wh;
        GameGlobals.GetWaveDetails(level, StageScript.Instance.Difficulty, currentRoom.room.Definition.RoomType,waveEnemies.Count, out wt, out wh);
        // Calculate wave threat based on amount of enemy variations and total world level
        
        // Currently, there's a 20% chance (modified by luck) for a room to have a modifier. If it has one, we'll roll on the
        // next cascading table and apply it here. We'll also store the modifier on the current run, so on reenter, the ui
        // knows.
        bool roomHasModifier = currentRoom.Random.RollDice(GameGlobals.RoomModifierChance * StageScript.Instance.PlayerLogic.RoomModifierChanceFactor);
        // Stays 1 when no modifier is rolled, leaving the alive-threat cap untouched.
        float threatMultiplier = 1.0f; // Also applies to this first wave.
        if (roomHasModifier)
        {
            roomModifier = RoomModifierManager.GetRandomModifier(StageScript.Instance.SpawnedModifiers, currentRoom.Random);
            threatMultiplier = roomModifier.WaveThreatModifier;
        }
        
        // Example: wt 10, threat factor 1.2, modifier 1.5 gives a cap of 18 alive threat.
        waveThreat = Mathf.RoundToInt(wt * StageScript.Instance.PlayerLogic.RoomThreatFactor * threatMultiplier);
        
        // The modifier scales only the alive cap, not the total budget.
        wh = Mathf.RoundToInt(wh * StageScript.Instance.PlayerLogic.RoomHealthFactor);
        
        initialWaveHealth = waveHealth = wh;
        
        lastSpawn = Time.time;
        // Backdating lastDeath by 2 s clears the 2 s death pause in Update, so spawning is held
        // only by the 0.66 s spawn gap.
        lastDeath = Time.time-2;
        
        waveState = WaveState.Playing;
        
        // Started after the state is Playing, so the modifier sees a fight already running.
        if (roomModifier != null)
        {
            roomModifier.Start(this);
        }
    }

    /// <summary>
    /// Called from Update only; if the room has no valid point for the chosen type nothing spawns
    /// and the counters stay unchanged, so a later frame retries.
    /// </summary>
    void SpawnEnemy() {

        // Pick a random enemy
		EnemyDefinition enemyDef = Lorrevia.Utils.GameMath.Random.RandomSelect(waveEnemySpawns);

        Vector3? spawnPosition = currentRoom.GetValidSpawnPoint(enemyDef);

        // Beware of invalid spawn points
        if (spawnPosition.HasValue)
        {
            GameObject enemyPrefab = AssetCache.Load<GameObject> (enemyDef.ResourcePath);

            GameObject enemy = Instantiate (enemyPrefab, spawnPosition.Value, Quaternion.identity) as GameObject;

            goEnemiesAlive.Add (enemy);

            // Setup some enemy properties according to wave
            EnemyBehaviour enemyBehaviour = enemy.GetComponent<EnemyBehaviour> ();
            
            if (roomModifier != null)
            {
                // Threat is raised before it is charged to the budget, so modified enemies use the
                // budget up faster; CeilToInt keeps a raised threat from rounding to zero.
                enemyBehaviour.Threat = Mathf.CeilToInt(enemyBehaviour.Threat * roomModifier.EnemyThreatModifier);    
            }
            
            if (Lorrevia.Utils.GameMath.Random.RollDice(GameGlobals.ChampionEnemyChance(StageScript.Instance.PlayerLogic.ChampionSpawnRate, StageScript.Instance.ChampionChanceBoost)))
            {
                enemyBehaviour.SetChampion(GameGlobals.RandomChampionType(enemyBehaviour.DisallowFastChampion));
            }
	            
            enemyBehaviour.OnDie += EnemyDead;
            
            // Charged when spawned, not killed, so the budget tracks enemies produced.
            waveHealth -= enemyBehaviour.Threat;
            currentWaveThreat += enemyBehaviour.Threat;
            enemiesAlive++;
            
            lastSpawn = Time.time;

            StageScript.Instance.EnemySpawned(enemyBehaviour);
            
            // If this enemy was the last one needed to fill the wave, check if there's very few enemies left and outline them
            if (waveHealth <= 0 && goEnemiesAlive.Count <= 3) {
                SetOutlines();
            }
            
            InvokeEnemySpawned(enemyBehaviour, false);
        }
    }
    
    void SetOutlines() {
        foreach(var item in goEnemiesAlive) {
            var eb = item.GetComponent<EnemyBehaviour>();
            if (eb != null) {
                eb.SetOutline(true);
            }
        }
    }
    
    /// <summary>
    /// Extra enemies count toward the alive threat and the completion check but never charge
    /// waveHealth, so they do not shorten the wave.
    /// </summary>
    public override GameObject AddExtraEnemy(GameObject enemyObject) {
        goEnemiesAlive.Add(enemyObject);

        EnemyBehaviour enemyBehaviour = enemyObject.GetComponent<EnemyBehaviour>();
        if (enemyBehaviour != null) {
            if (roomModifier != null) {
                enemyBehaviour.Threat = Mathf.CeilToInt(enemyBehaviour.Threat * roomModifier.EnemyThreatModifier);    
            }

            currentWaveThreat += enemyBehaviour.Threat;
            enemyBehaviour.OnDie += ExtraEnemyDead;
        }

        enemiesAlive++;

        // If this enemy was the last one needed to fill the wave, check if there's very few enemies left and outline them
        if (waveHealth <= 0 && goEnemiesAlive.Count <= 3) {
            // Unlike SpawnEnemy this reads enemyBehaviour without a null check, while the block
            // above allows it to be null.
            enemyBehaviour.SetOutline(true);
        }

        if (OnWaveHealthChange != null) {
            OnWaveHealthChange(waveHealth, currentWaveThreat);
        }

        InvokeEnemySpawned(enemyBehaviour, true);

        return enemyObject;
    }
    
    public void ExtraEnemyDead(EnemyBehaviour enemy, bool suicide)
    {
        // Checked before the subtraction, as in EnemyDead: a death only restarts the 2 s spawn
        // pause if the alive threat was over the cap.
        if (currentWaveThreat > waveThreat)
        {
            lastDeath = Time.time;
        }
        
        currentWaveThreat -= enemy.Threat;
        enemiesAlive--;
        
        goEnemiesAlive.Remove(enemy.gameObject);
        
        if (OnWaveHealthChange != null) {
            OnWaveHealthChange(waveHealth, currentWaveThreat);
        }

        if (!suicide) {
            // Extra enemies use their own drop path, separate from regular wave kills.
            StageScript.Instance.SpawnExtraEnemyDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat);
        }

        if (waveHealth <= 0 && goEnemiesAlive.Count <= 3) {
            SetOutlines();
        }

        // Both conditions are needed: with budget left Update keeps spawning, and with enemies
        // alive the fight is not done.
        if (waveHealth <= 0 && enemiesAlive == 0) {
            EndFight();
        }
    }

    
    public void EnemyDead(EnemyBehaviour enemy, bool suicide)
    {        
        // Reset the time since the last death if it's a wave with threat
        // Note that currentWaveThreat is not decreased yet
        if (currentWaveThreat > waveThreat)
        {
            lastDeath = Time.time;
        } 
        
        // Spawn drops depending on the enemy type and threat
        currentWaveThreat -= enemy.Threat;
        enemiesAlive--;

        goEnemiesAlive.Remove(enemy.gameObject);
        
        if (OnWaveHealthChange != null)
        {
            OnWaveHealthChange(waveHealth, currentWaveThreat);
        }
        
        // Only spawn drops for kills, not suicide
        if (!suicide)
        {
            StageScript.Instance.SpawnEnemyDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat, enemy.IsChampion, true);
        }
        
        // Only check for the change if there's less than three enemies, otherwise we'll be running it for every enemy
        if (waveHealth <= 0 && goEnemiesAlive.Count <= 3)
        {
            SetOutlines();
        }
        
        // There might be a race condition where the last enemy dies before the wave is complete. If waveHealth is still
        // above 0 when the last enemy dies, then we should wait until that enemy has dealt enough damage to complete the wave
        // For this, we keep track of enemies alive.
        if (waveHealth <= 0 && enemiesAlive == 0) {
            EndFight();
        }
    }
    
    /// <summary>
    /// Guarded so InvokeClear fires once even if several deaths reach the end condition.
    /// </summary>
    public override void EndFight()
    {
        if (waveState != WaveState.Complete)
        {
            InvokeClear();
            waveState = WaveState.Complete;
        }
    }
    
    void Update()
    {
        switch(waveState)
        {
            case WaveState.Idle:
                break;
            case WaveState.Playing:
                // Spawns at most one enemy per frame and only while budget remains, alive threat
                // is under the cap, 0.66 s passed since the last spawn, 2 s since a throttling
                // death, and fewer than 20 are alive.
                if (waveHealth > 0 && currentWaveThreat < waveThreat && Time.time - lastSpawn > GameGlobals.Wave_SpawnInterval && Time.time - lastDeath > GameGlobals.Wave_EnemyDeathWait && enemiesAlive < GameGlobals.MaxSimultaneousEnemies) {
                    SpawnEnemy();
                }

                break;
            case WaveState.Complete:
                break;
        }
    }
}
