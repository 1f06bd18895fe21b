/*
 * Runs a fight against a single boss. StartFight picks the room's boss definition, or a debug
 * enemy if that enemy is in the Boss category, then instantiates the boss and subscribes to its
 * death and health events. Health changes pay out ammo drops in increments. Extra enemies
 * registered through AddExtraEnemy are tracked in the same alive list as the boss. When the boss
 * dies, every tracked enemy is killed, boss drops spawn unless this is the final level, and the
 * fight ends. The state moves from Idle to Playing in StartFight and to Complete in EndFight, and
 * IsPlaying is true only while Playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossFightScript : FightScript
{
    public enum BossFightState
    {
        Idle,
        Playing,
        Complete,
    }

    private BossFightState waveState = BossFightState.Idle;
    private EnemyBehaviour boss = null;
    private bool finalBoss = false;

    public override FightTypes FightType
    {
        get { return FightTypes.Boss; }
    }

    public override bool IsPlaying
    {
        get { return (waveState == BossFightState.Playing); }
    }

    public EnemyBehaviour Boss
    {
        get { return boss; }
    }

    public bool FinalBoss
    {
        get { return finalBoss; }
    }

    private List<GameObject> goEnemiesAlive = new List<GameObject>();

    public override List<GameObject> EnemiesAlive
    {
        get { return goEnemiesAlive; }
    }

    private int dropCount = 0;

    private float lastSpawn = 0.0f;

    public override void StartFight()
    {
        // finalBoss is fixed when the fight starts. It is true when the current level equals the
        // final level for the stage's difficulty, and it suppresses boss drops in BossDead.
        finalBoss = (StageScript.Instance.CurrentLevel == GameGlobals.FinalLevel(StageScript.Instance.Difficulty));

        EnemyDefinition enemyDefinition = currentRoom.Boss;
        // A debug enemy replaces the room's boss only when its category is Boss; a debug enemy of
        // any other category is ignored here.
        if ((EnemyDefinitionManager.DebugEnemy != null) && (EnemyDefinitionManager.DebugEnemy.Category == EnemyCategories.Boss))
        {
            enemyDefinition = EnemyDefinitionManager.DebugEnemy;
        }

        Vector3 targetPos = currentRoom.RoomItemSpawn;

        RaycastHit hitInfo = new RaycastHit();
        // Casts straight down from one unit above the room's item spawn point, reaching at most
        // two units, and tests only the level layer (mask 1 << LayerLevel).
        if (Physics.Raycast(currentRoom.RoomItemSpawn + Vector3.up, -Vector3.up, out hitInfo, 2.0f, 1 << GameGlobals.LayerLevel))
        {
            targetPos = hitInfo.point;
        }

        GameObject bossPrefab = AssetCache.Load<GameObject>(enemyDefinition.ResourcePath);
        // The boss is placed at the room's item spawn point, raised by the definition's
        // SpawnYOffset, with identity rotation.
        GameObject enemy = Instantiate(bossPrefab, currentRoom.RoomItemSpawn + new Vector3(0.0f, enemyDefinition.SpawnYOffset, 0.0f), Quaternion.identity) as GameObject;

        boss = enemy.GetComponent<EnemyBehaviour>();
        boss.OnDie += BossDead;
        boss.OnHealthChange += boss_OnHealthChange;
        // The boss itself goes into the alive list alongside any extra enemies added later.
        goEnemiesAlive.Add(enemy);

        waveState = BossFightState.Playing;

        StageScript.Instance.EnemySpawned(boss);
    }

    /// <summary>
    /// Divides the new health by MaxHealth and asks GameGlobals for the cumulative ammo count at
    /// that fraction and the boss's threat. Only the difference from dropCount is spawned, so each
    /// drop is paid once: counts of 2 and then 5 spawn 2 and then 3.
    /// </summary>
    void boss_OnHealthChange(float obj)
    {
        float percent = obj / boss.MaxHealth;

        int bossAmmoCount = GameGlobals.BossDropAmmoCount(percent, boss.Threat);

        StageScript.Instance.SpawnBossAmmoDrops(boss.transform.position + new Vector3(0, 1, 0), bossAmmoCount - dropCount);

        dropCount = bossAmmoCount;
    }

    /// <summary>
    /// Lists any object passed in so that BossDead can kill it. ExtraEnemyDead is hooked only when
    /// the object has an EnemyBehaviour, and the same object is returned.
    /// </summary>
    public override GameObject AddExtraEnemy(GameObject enemyObject)
    {
        goEnemiesAlive.Add(enemyObject);

        EnemyBehaviour eb = enemyObject.GetComponent<EnemyBehaviour>();
        if (eb != null)
        {
            eb.OnDie += ExtraEnemyDead;
        }

        return enemyObject;
    }

    /// <summary>
    /// Removes the enemy from the alive list; its drops spawn only when the death is not a suicide.
    /// </summary>
    public void ExtraEnemyDead(EnemyBehaviour enemy, bool suicide)
    {
        goEnemiesAlive.Remove(enemy.gameObject);

        if (!suicide)
        {
            StageScript.Instance.SpawnExtraEnemyDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat);
        }
    }

    private void BossDead(EnemyBehaviour enemy, bool suicide)
    {
        // The Playing check makes this run once, because EndFight sets the state to Complete and
        // later calls do nothing.
        if (waveState == BossFightState.Playing)
        {
            // Iterates over a copy, so the live list can change while enemies are being killed,
            // for example when ExtraEnemyDead removes entries.
            List<GameObject> enemiesAlive = new List<GameObject>(goEnemiesAlive);

            foreach (GameObject go in enemiesAlive)
            {
                EnemyBehaviour eb = go.GetComponent<EnemyBehaviour>();
                eb.Kill(true);
            }

            if (!finalBoss)
            {
                StageScript.Instance.SpawnBossDrops(enemy.transform.position + new Vector3(0, 1, 0), enemy.Threat);
            }

            EndFight();
        }
    }

    /// <summary>
    /// Raises the clear notification through InvokeClear first, then marks the fight Complete.
    /// </summary>
    public override void EndFight()
    {
        InvokeClear();
        waveState = BossFightState.Complete;
    }
}
