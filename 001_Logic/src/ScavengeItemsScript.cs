/*
 * Runs a scavenge fight in which items spawn around the room while enemies spawn against a threat
 * budget. StartFight builds a weighted enemy pool and reads the threat budget, item target,
 * simultaneous item cap and item experience from GameGlobals. Update then spawns enemies and items
 * on timers and counts each pickup that has been destroyed as collected. Once the item target is
 * reached the remaining pickups are cleared, and the fight ends when no enemies are left. EndFight
 * guards against ending the fight twice.
 */
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

public class ScavengeItemsScript : FightScript
{
    /// <summary>
    /// Playing means items are still being collected. ItemsPickedUp means the items are done but
    /// enemies remain. Complete means EndFight has run.
    /// </summary>
    public enum WaveState { Idle, Playing, ItemsPickedUp, Complete };
    /// <summary>
    /// Each pair holds a random weight and an enemy definition, and RandomSelect uses the weight to
    /// choose which enemy to spawn.
    /// </summary>
    private List<KeyValuePair<float, EnemyDefinition>> waveEnemySpawns = new List<KeyValuePair<float, EnemyDefinition>>();
    public WaveState waveState = WaveState.Idle;
    private List<GameObject> goEnemiesAlive = new List<GameObject>();
    
    /// <summary>
    /// enemiesAlive is a counter kept separately from the goEnemiesAlive list. The death handlers
    /// end the fight on this counter, while ItemPickedUp checks the list count.
    /// </summary>
    public int targetItemCount = 0, currentWaveThreat = 0, waveThreat = 0, enemiesAlive = 0;

    private List<GameObject> pickUps = new List<GameObject>();
    private int itemsPickedUp = 0, simultaneousItems = 0, itemExperience = 0;
    /// <summary>
    /// These are Time.time timestamps that gate spawning in Update.
    /// </summary>
    private float lastSpawn = 0, lastDeath = 0, lastItemSpawn = 0;

    public event System.Action<float> OnItemCountChange;
    public event System.Action<ScavengeItemsScript, int> OnWaveHealthChange;
    public event System.Action<ScavengeItemsScript> OnAllItemsPickedUp; 

    public override FightTypes FightType { get { return FightTypes.Scavenge; } }

    #region Overrides

    /// <summary>
    /// ItemsPickedUp still counts as playing, so the fight stays active until the last enemy dies.
    /// </summary>
    public override bool IsPlaying
    { get { return waveState == WaveState.Playing || waveState == WaveState.ItemsPickedUp; } }

    public float ItemProgress { get { return (float)itemsPickedUp / (float)targetItemCount; } }

    public override List<GameObject> EnemiesAlive
    {
        get { return goEnemiesAlive; }
    }

    public List<GameObject> PickUps { get { return pickUps; } }

    public override void StartFight()
    {
        enemiesAlive = 0;

        // build the waves possible enemy spawns
        waveEnemySpawns.Clear();

        // The room's own Random is used for the enemy variety and weights, while spawning later
        // uses GameMath.Random.
        int enemyVariations = GameGlobals.GetWaveEnemyVariations(currentRoom.Random, StageScript.Instance.CurrentLevel);
        List<EnemyCategories> spawnCats = GameGlobals.AvailableSpawnCategories;
        List<EnemyDefinition> enemies = EnemyDefinitionManager.RandomEnemies(enemyVariations, spawnCats, StageScript.Instance.CurrentLevel, StageScript.Instance.Difficulty, currentRoom.Random);

        foreach (EnemyDefinition ed in enemies)
        {
            float w = GameGlobals.GetWaveEnemyRandomWeight(currentRoom.Random);
            waveEnemySpawns.Add(new KeyValuePair<float, EnemyDefinition>(w, ed));
            // Loads each enemy prefab now so SpawnEnemy can load it again without delay.
            AssetCache.Load<GameObject>(ed.ResourcePath);
        }

        int level = StageScript.Instance.CurrentLevel;

        GameGlobals.GetScavengeFightDetails(
            level, StageScript.Instance.Difficulty, enemies.Count, currentRoom.room.Definition.RoomType,
            out waveThreat, out targetItemCount, out simultaneousItems, out itemExperience);

        lastSpawn = Time.time;
        // Backdating lastDeath by the full death wait lets the first spawn pass the death-wait
        // check at once.
        lastDeath = Time.time - GameGlobals.Scavenge_EnemyDeathWait;
        waveState = WaveState.Playing;
    }

    void ItemPickedUp()
    {
        itemsPickedUp++;

        if (OnItemCountChange != null)
            OnItemCountChange(ItemProgress);

        // The state check makes the transition happen once, even when several destroyed pickups
        // are counted in the same frame.
        if (itemsPickedUp >= targetItemCount && waveState == WaveState.Playing)
        {
            //all items are picked up
            waveState = WaveState.ItemsPickedUp;

            if (OnAllItemsPickedUp != null) OnAllItemsPickedUp(this);

            // With 3 or fewer enemies left, they are outlined so the player can find them.
            if (goEnemiesAlive.Count <=0)
            {
                EndFight();
            }
            else if (goEnemiesAlive.Count <= 3)
            {
                SetOutlines();
            }

            // Any leftover pickups are destroyed. Update no longer runs its pickup loop after
            // this, because the state is no longer Playing.
            foreach (GameObject g in pickUps)
            {
                Destroy(g);
            }
            pickUps.Clear();
        }

    }

    void SpawnEnemy()
    {
        EnemyDefinition e = GameMath.Random.RandomSelect(waveEnemySpawns);

        // A null spawn point skips the spawn entirely, so neither threat nor lastSpawn changes and
        // Update tries again on a later frame.
        Vector3? p = currentRoom.GetValidSpawnPoint(e);

        if (p != null)
        {
            GameObject inst = AssetCache.Load<GameObject>(e.ResourcePath);
            GameObject enemyInst = (GameObject)Instantiate(inst, p.Value, Quaternion.identity);

            goEnemiesAlive.Add(enemyInst);

            EnemyBehaviour eb = enemyInst.GetComponent<EnemyBehaviour>();
            if (GameMath.Random.RollDice(GameGlobals.ChampionEnemyChance(StageScript.Instance.PlayerLogic.ChampionSpawnRate, StageScript.Instance.ChampionChanceBoost)))
            {
                eb.SetChampion(GameGlobals.RandomChampionType(eb.DisallowFastChampion));
            }
            // Regular enemies report to EnemyDead, while extra enemies report to ExtraEnemyDead.
            eb.OnDie += new System.Action<EnemyBehaviour, bool>(this.EnemyDead);

            currentWaveThreat += e.Threat;

            enemiesAlive++;
            lastSpawn = Time.time;

            StageScript.Instance.EnemySpawned(eb);
        }
    }

    void SpawnDrop()
    {
        Vector3? p = currentRoom.GetValidSpawnPoint(null);

        if (p != null)
        {
            // The item is raised one unit above the spawn point and carries the experience value
            // set in StartFight.
            pickUps.Add(StageScript.Instance.SpawnScavengeItem(p.Value + new Vector3(0, 1, 0), itemExperience));
            lastItemSpawn = Time.time;

        }
    }

    /// <summary>
    /// Null entries and objects without an EnemyBehaviour are skipped.
    /// </summary>
    void SetOutlines()
    {
        foreach (GameObject go in goEnemiesAlive)
        {
            if (go != null)
            {
                EnemyBehaviour e = go.GetComponent<EnemyBehaviour>();
                if (e != null)
                {
                    e.SetOutline(true);
                }
            }
        }
    }

    /// <summary>
    /// Adds an enemy created outside this fight's spawner to the tracked list and the threat total.
    /// Its death goes to ExtraEnemyDead, which spawns extra-enemy drops.
    /// </summary>
    public override GameObject AddExtraEnemy(GameObject enemyObject)
    {
        goEnemiesAlive.Add(enemyObject);

        EnemyBehaviour eb = enemyObject.GetComponent<EnemyBehaviour>();
        if (eb != null)
        {
            currentWaveThreat += eb.Threat;
            eb.OnDie += new System.Action<EnemyBehaviour,bool>(this.ExtraEnemyDead);
        }

        enemiesAlive++;
        if (waveState == WaveState.ItemsPickedUp)
        {
            if (goEnemiesAlive.Count <= 3)
            {
                SetOutlines();
            }
        }

        return enemyObject;
    }

    public void ExtraEnemyDead(EnemyBehaviour enemy, bool suicide)
    {
        // lastDeath is reset only when the wave was over its threat budget, so the death-wait
        // pause applies only after the budget had been exceeded.
        if (currentWaveThreat > waveThreat)
        {
            lastDeath = Time.time;
        }

        currentWaveThreat -= enemy.Threat;

        if (OnWaveHealthChange != null)
        {
            OnWaveHealthChange(this, currentWaveThreat);
        }

        enemiesAlive--;


        goEnemiesAlive.Remove(enemy.gameObject);
        // A suicide death gives no drops.
        if (!suicide)
        {
            StageScript.Instance.SpawnExtraEnemyDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat);
        }
        if (waveState == WaveState.ItemsPickedUp)
        {

            if (goEnemiesAlive.Count <= 3)
            {
                SetOutlines();
            }

            // The fight can end here only in ItemsPickedUp. While Playing, killing every enemy
            // does not end it.
            if (enemiesAlive == 0)
            {
                EndFight();
            }
        }
    }

    public void EnemyDead(EnemyBehaviour enemy, bool suicide)
    {
        if (currentWaveThreat > waveThreat)
        {
            lastDeath = Time.time;
        }
        currentWaveThreat -= enemy.Threat;

        if (OnWaveHealthChange != null)
        {
            OnWaveHealthChange(this, currentWaveThreat);
        }

        enemiesAlive--;
        
        goEnemiesAlive.Remove(enemy.gameObject);
        if (!suicide)
        {
            // Regular enemies pass their champion flag to the drop spawn.
            StageScript.Instance.SpawnEnemyDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat, enemy.IsChampion, false);
        }

        if (waveState == WaveState.ItemsPickedUp)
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
        if (waveState != WaveState.Complete)
        {
            InvokeClear();
            waveState = WaveState.Complete;
        }
    }

    #endregion

    #region Flow control

    /// <summary>
    /// Returns early outside Playing, so after all items are collected no more enemies or items
    /// spawn.
    /// </summary>
    void Update()
    {
        if (waveState != WaveState.Playing)
            return;

        // A spawn needs all four conditions: threat below the budget, the spawn interval elapsed,
        // the death wait elapsed and room under the simultaneous-enemy cap.
        if (currentWaveThreat < waveThreat && Time.time - lastSpawn > GameGlobals.Scavenge_EnemySpawnInterval && Time.time - lastDeath > GameGlobals.Scavenge_EnemyDeathWait && enemiesAlive < GameGlobals.MaxSimultaneousEnemies)
        {
            SpawnEnemy();
        }

        if (pickUps.Count < simultaneousItems && Time.time - lastItemSpawn > GameGlobals.Scavenge_ItemSpawnInterval)
        {
            SpawnDrop();
        }

        // A destroyed pickup compares equal to null under Unity's object equality, so each one
        // removed here is counted as collected.
        int destroyed = 0;
        for (int i = pickUps.Count - 1; i >= 0; i--)
        {
            if (pickUps[i] == null)
            {
                pickUps.RemoveAt(i);
                destroyed++;
            }
        }

        // Each collected item is reported after the list is cleaned, so ItemPickedUp's clearing of
        // pickUps cannot disturb the reverse loop above.
        for (int i = 0; i < destroyed; i++)
        {
            ItemPickedUp();
        }
    }
    #endregion
}
