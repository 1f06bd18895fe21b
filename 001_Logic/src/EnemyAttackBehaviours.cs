using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Lorrevia.Utils;

#region Enemy attack data classes

/// <summary>
/// Enemy attack data
/// </summary>
[System.Serializable]
public class EnemyAttackData
{
  /// <summary>
  /// Conditions for this attack to be performed
  /// </summary>
  public List<EnemyAttackCondition> Conditions;

  /// <summary>
  /// Attack behaviour
  /// </summary>
  public EnemyAttackBehaviour Attack;

  /// <summary>
  /// The attack weight
  /// </summary>
  public float Weight = 1;

  public EnemyAttackData()
  {

  }

  /// <summary>
  /// Check all conditions
  /// </summary>
  /// <param name="behaviour">Enemy behaviour</param>
  /// <returns>True if all conditions were met, false otherwise</returns>
  public bool CheckConditions(EnemyBehaviour behaviour)
  {
    // The attack's own availability check runs before the listed conditions. Every condition must
    // pass, and an empty list passes.
    if (!Attack.CanPerformAttack())
    {
      return false;
    }

    foreach (var item in Conditions)
    {
      if (!item.CheckCondition(behaviour))
      {
        return false;
      }
    }

    return true;
  }
}

/// <summary>
/// Attack condition
/// </summary>
[System.Serializable]
public class EnemyAttackCondition
{
  /// <summary>
  /// Enemy var conditions
  /// </summary>
  public enum EnemyConditions
  {
    Distance,
    Health
  }

  /// <summary>
  /// Comparison type
  /// </summary>
  public enum ComparisonTypes
  {
    Less,
    Equal,
    NotEqual,
    Greater
  }

  public EnemyConditions conditionType;
  public ComparisonTypes comparisonType = ComparisonTypes.Equal;
  public float value = 1f;

  public EnemyAttackCondition()
  {

  }

  /// <summary>
  /// Check the condition to the behaviour
  /// </summary>
  /// <param name="behaviour">Enemy behaviour</param>
  /// <returns>True if true</returns>
  public bool CheckCondition(EnemyBehaviour behaviour)
  {
    float curValue = 0f;

    switch (conditionType)
    {
      case EnemyConditions.Health:
        curValue = behaviour.Health;
        break;
      case EnemyConditions.Distance:
        // Distance is measured on the XZ plane only, so height differences between the enemy and
        // the player are ignored.
        curValue = Vector2.Distance(behaviour.transform.position._XZ(), StageScript.Instance.Player.transform.position._XZ());
        break;
      // An unknown condition type never blocks the attack.
      default:
        return true;
    }

    switch (comparisonType)
    {
      case ComparisonTypes.Equal:
        // Equal and NotEqual compare floats exactly, so they only suit values that hit the
        // threshold precisely, such as whole health numbers.
        return curValue == value;
      case ComparisonTypes.Greater:
        return curValue > value;
      case ComparisonTypes.NotEqual:
        return curValue != value;
      case ComparisonTypes.Less:
        return curValue < value;
      default:
        return true;
    }
  }
}
#endregion

/// <summary>
/// Basic attack
/// </summary>
[AddComponentMenu("RogueFPS/Enemy attacks/Basic attack")]
class BasicAttack : EnemyAttackBehaviour
{
  /// <summary>
  /// AttackBehaviour
  /// </summary>
  public AttackBehaviour Attack;

  // Use this for initialization
  void Awake()
  {
    if (Attack != null)
    {
      Attack.OnHurt += Attack_OnHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHurt += Attack_OnPeriodicHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHit += Attack_OnPeriodicHit;
    }
  }

  /// <summary>
  /// A direct hit records the hit together with its damage. A spawned enemy with a parent also
  /// credits that damage to the parent.
  /// </summary>
  private void Attack_OnHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerHit(this.enemy.Id, arg2.Damage);
    }
  }

  /// <summary>
  /// Periodic damage is recorded as damage rather than as a hit. Spawned enemies also credit it to
  /// their parent.
  /// </summary>
  private void Attack_OnPeriodicHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerDamage(this.enemy.Id, arg2.Damage);
    }
  }

  /// <summary>
  /// A periodic hit is counted without damage.
  /// </summary>
  private void Attack_OnPeriodicHit(GameObject arg1)
  {
    if (this.enemy != null)
    {
      GameStats.AddEnemyPlayerHit(this.enemy.Id);
    }
  }

  /// <summary>
  /// Returns if this attack can be performed
  /// </summary>
  /// <returns>True if the attack can be performed</returns>
  public override bool CanPerformAttack()
  {
    return Attack.CanPerformAttack();
  }

  protected override void DoAttack()
  {
    Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, enemy.attackTransform.transform.rotation, this.enemy.DamageMultiplier);
    ShowAttackEffects();
  }

  protected override void DoUpdateAttack(ref Vector3 moveSpeed, ref Vector3 direction)
  {
  }
}

/// <summary>
/// A burst attack.
/// </summary>
[AddComponentMenu("RogueFPS/Enemy attacks/Burst attack")]
class BurstAttack : EnemyAttackBehaviour
{
  /// <summary>
  /// If selected, show the attack effects every time the attack ocurrs. Uncheck this if you want to show the 
  /// effects only when the attack starts.
  /// </summary>
  public bool ShowAttackEffectsWithEachShot = true;

  /// <summary>
  /// Number of attacks
  /// </summary>
  public int NumAttacks;

  /// <summary>
  /// Interval between attacks
  /// </summary>
  public float AttackInterval;

  /// <summary>
  /// Attack behaviour. 
  /// Use AttackBehaviour for bullet attacks and BeamAttackBehaviour for beams.
  /// </summary>
  public AttackBehaviour Attack;

  /// <summary>
  /// Attacks done
  /// </summary>
  private int attacksDone;

  /// <summary>
  /// Time this enemy attacked
  /// </summary>
  private float lastAttack;

  // Use this for initialization
  void Awake()
  {
    if (Attack != null)
    {
      Attack.OnHurt += Attack_OnHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHurt += Attack_OnPeriodicHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHit += Attack_OnPeriodicHit;
    }
  }

  private void Attack_OnHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerHit(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerDamage(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHit(GameObject arg1)
  {
    if (this.enemy != null)
    {
      GameStats.AddEnemyPlayerHit(this.enemy.Id);
    }
  }

  /// <summary>
  /// Returns if this attack can be performed
  /// </summary>
  /// <returns>True if the attack can be performed</returns>
  public override bool CanPerformAttack()
  {
    return Attack.CanPerformAttack();
  }

  /// <summary>
  /// The counter is reset here so every attack starts a new burst. The first shot always shows
  /// effects; later shots only do so when ShowAttackEffectsWithEachShot is set.
  /// </summary>
  protected override void DoAttack()
  {
    attacksDone = 0;
    if (attacksDone < NumAttacks)
    {
      Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, enemy.attackTransform.transform.rotation, this.enemy.DamageMultiplier);
      lastAttack = Time.time;
      attacksDone++;
      ShowAttackEffects();
    }
  }

  protected override void DoUpdateAttack(ref Vector3 moveSpeed, ref Vector3 direction)
  {
    if (attacksDone < NumAttacks)
    {
      float speedMul = this.enemy.SpeedMultiplier;
      // The interval is measured in time scaled by SpeedMultiplier. Example: interval 0.2 with
      // multiplier 2 gives a shot every 0.1 s real time. Shots stop at NumAttacks or when the
      // attack window ends, whichever comes first.
      if ((Time.time - lastAttack) * speedMul >= AttackInterval)
      {
        Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, enemy.attackTransform.transform.rotation, this.enemy.DamageMultiplier);
        lastAttack = Time.time;
        attacksDone++;
        if (ShowAttackEffectsWithEachShot)
        {
          ShowAttackEffects();
        }
      }
    }
  }
}

/// <summary>
/// Circle attack
/// </summary>
class CircleAttack : EnemyAttackBehaviour
{
  /// <summary>
  /// Number of attacks
  /// </summary>
  public int NumAttacks;

  /// <summary>
  /// Interval between attacks
  /// </summary>
  public float AttackInterval;

  /// <summary>
  /// A random direction for rotation
  /// </summary>
  public bool RandomDirection = true;

  public float RotationSpeed;

  public bool ShowAttackEffectsWithEachShot = true;

  public AttackBehaviour Attack;

  /// <summary>
  /// Attacks done
  /// </summary>
  private int attacksDone;

  /// <summary>
  /// Time this enemy attacked
  /// </summary>
  private float lastAttack;

  private float currentAngle;

  int rotateDirection;

  float newAngleDamp;

  // Use this for initialization
  void Awake()
  {
    if (Attack != null)
    {
      Attack.OnHurt += Attack_OnHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHurt += Attack_OnPeriodicHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHit += Attack_OnPeriodicHit;
    }
  }

  private void Attack_OnHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerHit(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerDamage(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHit(GameObject arg1)
  {
    if (this.enemy != null)
    {
      GameStats.AddEnemyPlayerHit(this.enemy.Id);
    }
  }

  /// <summary>
  /// Returns if this attack can be performed
  /// </summary>
  /// <returns>True if the attack can be performed</returns>
  public override bool CanPerformAttack()
  {
    return Attack.CanPerformAttack();
  }

  protected override void DoAttack()
  {
    attacksDone = 0;
    if (attacksDone < NumAttacks)
    {
      Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, enemy.attackTransform.transform.rotation, this.enemy.DamageMultiplier);
      lastAttack = Time.time;
      attacksDone++;
      ShowAttackEffects();
    }
  }

  /// <summary>
  /// Stores the starting facing angle from the XZ direction, and picks a rotation sign of +1 or -1
  /// at random, or +1 when RandomDirection is off.
  /// </summary>
  protected override void DoBeginAttack(ref Vector3 direction)
  {
    currentAngle = GameMath.VectorAngle(direction._XZ());
    if (RandomDirection)
    {
      rotateDirection = GameMath.Random.NextSign();
    }
    else
    {
      rotateDirection = 1;
    }

    newAngleDamp = 0;
  }

  protected override void DoUpdateAttack(ref Vector3 moveSpeed, ref Vector3 direction)
  {
    float speedMul = this.enemy.SpeedMultiplier;
    // The attack turns RotationSpeed degrees a second in rotateDirection, in time scaled by
    // SpeedMultiplier, and the enemy's facing follows it, smoothed by RotateInertia.
    currentAngle += rotateDirection * RotationSpeed * Mathf.Deg2Rad * Time.deltaTime * speedMul;
    float angle = GameMath.VectorAngle(direction._XZ());
    direction = EnemyMoveBehaviour.Turn(ref angle, ref newAngleDamp, GameMath.VectorFromAngle(currentAngle), RotateInertia);
    if (attacksDone < NumAttacks)
    {
      // The rest of the shots follow one every AttackInterval, as long as the attack window lasts.
      if ((Time.time - lastAttack) * speedMul >= AttackInterval)
      {
        Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, enemy.attackTransform.transform.rotation, this.enemy.DamageMultiplier);
        lastAttack = Time.time;
        attacksDone++;
        if (ShowAttackEffectsWithEachShot)
        {
          ShowAttackEffects();
        }
      }
    }
  }
}

/// <summary>
/// Line attack
/// </summary>
class LineAttack : EnemyAttackBehaviour
{
  /// <summary>
  /// If selected, aim at the predicted intercept point of the player
  /// </summary>
  public bool PredictiveAim = false;

  /// <summary>
  /// If selected, show the attack effects every time the attack ocurrs. Uncheck this if you want to show the 
  /// effects only when the attack starts.
  /// </summary>
  public bool ShowAttackEffectsWithEachShot = true;

  /// <summary>
  /// Interval between attacks
  /// </summary>
  public float AttackInterval;

  /// <summary>
  /// Starting offset from player.
  /// </summary>
  public float StartOffset = 16;

  /// <summary>
  /// Ending offset from player
  /// </summary>
  public float EndOffset = -16;

  /// <summary>
  /// Number of attacks in the wave
  /// </summary>
  public int AttackCount = 10;

  public float MaxPredictionTime = 1.5f;

  public ProjectileAttackBehaviour Attack;

  /// <summary>
  /// Attacks done
  /// </summary>
  private int attacksDone;

  /// <summary>
  /// Time this enemy attacked
  /// </summary>
  private float lastAttack;

  float startAngle;

  float endAngle;

  // Use this for initialization
  void Awake()
  {
    if (Attack != null)
    {
      Attack.OnHurt += Attack_OnHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHurt += Attack_OnPeriodicHurt;
    }

    if (Attack != null)
    {
      Attack.OnPeriodicHit += Attack_OnPeriodicHit;
    }
  }

  private void Attack_OnHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerHit(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHurt(GameObject arg1, DamageStruct arg2)
  {
    if (this.enemy != null)
    {
      if (this.enemy.IsSpawn && this.enemy.ParentId != null)
      {
        GameStats.AddEnemySpawnPlayerDamage(this.enemy.ParentId, arg2.Damage);
      }
      GameStats.AddEnemyPlayerDamage(this.enemy.Id, arg2.Damage);
    }
  }

  private void Attack_OnPeriodicHit(GameObject arg1)
  {
    if (this.enemy != null)
    {
      GameStats.AddEnemyPlayerHit(this.enemy.Id);
    }
  }

  /// <summary>
  /// Returns if this attack can be performed
  /// </summary>
  /// <returns>True if the attack can be performed</returns>
  public override bool CanPerformAttack()
  {
    return Attack.CanPerformAttack();
  }

  protected override void DoAttack()
  {
    Vector3 playerPosition = StageScript.Instance.Player.transform.position;
    Vector3 enemyPosition = enemy.attackTransform.transform.position;

    if (PredictiveAim)
    {
      Vector3 targetPos = StageScript.Instance.PlayerMove.AttackTarget.transform.position;
      Vector3 targetSpeed = StageScript.Instance.PlayerMove.Speed;
      // Uses the first projectile's speed, halved, so Projectiles must hold at least one entry.
      // The prediction is limited to MaxPredictionTime.
      var speed = Attack.Projectiles[0].GetComponent<ProjectileScript>().Speed * 0.5f;

      Vector2 interceptPoint = GameGlobals.InterceptPoint(targetPos._XZ(), targetSpeed._XZ(), enemyPosition._XZ(), speed, MaxPredictionTime);
      // Only X and Z come from the prediction. The height stays the player's actual height.
      playerPosition = new Vector3(interceptPoint.x, playerPosition.y, interceptPoint.y);
    }

    Vector3 dirRaw = (enemyPosition - playerPosition);
    dirRaw.y = 0;
    float distRaw = dirRaw.magnitude;
    dirRaw.Normalize();
    // Offsets are measured from the player back toward the enemy. Min caps the start at the
    // enemy's distance, and a negative EndOffset places the end beyond the player. Example: enemy
    // 10 away, offsets 16 and -16 give start 10 (at the enemy) and end -16 (16 past the player).
    Vector3 start = playerPosition + dirRaw * Mathf.Min(distRaw, StartOffset);
    Vector3 end = playerPosition + dirRaw * Mathf.Min(distRaw, EndOffset);
    // The pitch angles come from horizontal distance against the height difference, so near points
    // get a steep angle and far points a shallow one.
    startAngle = GameMath.VectorAngle(new Vector2(Vector2.Distance(enemyPosition._XZ(), start._XZ()), enemyPosition.y - playerPosition.y)) * Mathf.Rad2Deg;
    endAngle = GameMath.VectorAngle(new Vector2(Vector2.Distance(enemyPosition._XZ(), end._XZ()), enemyPosition.y - playerPosition.y)) * Mathf.Rad2Deg;
    attacksDone = 0;
    Shoot();
  }

  private void Shoot()
  {
    if (attacksDone >= AttackCount) return;

    // The interval is divided by SpeedMultiplier, so a faster enemy shoots sooner. The first shot
    // of a wave is never delayed.
    if (attacksDone > 0 && Time.time - lastAttack < AttackInterval / (float)enemy.SpeedMultiplier)
    {
      return;
    }

    if (!StageScript.HasInstance) return;

    lastAttack = Time.time;
    attacksDone++;
    // The square root spaces shots closely near the end of the sweep and widely near the start.
    // Example: with 10 shots the first lands at lerp 0.32 and the last at 1, so no shot sits
    // exactly at startAngle.
    float lerp = (float)attacksDone / (float)AttackCount;
    lerp = Mathf.Sqrt(lerp);

    Vector3 playerPosition = StageScript.Instance.Player.transform.position;
    Vector3 enemyPosition = enemy.attackTransform.transform.position;

    Vector3 directionToPlayer = playerPosition - enemyPosition;
    directionToPlayer.y = 0;
    // Yaw always follows the player's current position while pitch sweeps, so the line tracks
    // sideways movement during the wave.
    Quaternion rot = Quaternion.LookRotation(directionToPlayer, Vector3.up) * Quaternion.AngleAxis(Mathf.LerpAngle(startAngle, endAngle, lerp), Vector3.right);

    Attack.Attack(this.gameObject, Teams.Enemy, enemy.attackTransform.transform.position, rot, this.enemy.DamageMultiplier);
    // The first shot of the wave always shows effects. Later shots only do so when
    // ShowAttackEffectsWithEachShot is set.
    if (attacksDone <= 1 || ShowAttackEffectsWithEachShot) ShowAttackEffects();
  }

  protected override void DoUpdateAttack(ref Vector3 moveSpeed, ref Vector3 direction)
  {
    Shoot();
  }
}
