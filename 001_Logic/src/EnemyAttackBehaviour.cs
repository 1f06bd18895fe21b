using UnityEngine;
using Lorrevia.Utils;

/// <summary>
/// Base class for enemy attacks
/// </summary>
public abstract partial class EnemyAttackBehaviour : MonoBehaviour
{
  /// <summary>
  /// Unique id. Set this in the inspector
  /// </summary>
  public string Id = string.Empty;


  private bool OnAttackTrigger = true;

  /// <summary>
  /// Time it takes for the attack to prepare
  /// </summary>
  public float PrepareTime = 0f;

  /// <summary>
  /// Attack time
  /// </summary>
  public float AttackTime;

  /// <summary>
  /// Maximum random attack time. Actual attack time = AttackTime + random.Next(RandomAttackTime).
  /// </summary>
  public float RandomAttackTime = 0f;

  /// <summary>
  /// How many seconds to wait before before performing actual attack
  /// </summary>
  public float AttackDelay;

  /// <summary>
  /// If selected, aim while shooting
  /// </summary>
  public bool AimWhileShooting = true;

  /// <summary>
  /// If selected, aim while preparing the attack
  /// </summary>
  public bool AimWhilePreparing = true;

  /// <summary>
  /// Rotate inertia. If 0, rotate without inertia until facing the target direction. 
  /// Increasing this value will make the rotation more slow.
  /// </summary>
  public float RotateInertia = 0.1f;

  /// <summary>
  /// The inertia
  /// </summary>
  public float Inertia = 0.1f;

  /// <summary>
  /// An optional attack FX. 
  /// This object will be activated when the attack starts, if it has child audio objects, they will be played. 
  /// If it has particle systems, they will be played, same happens with light components.
  /// </summary>
  public GameObject AttackFX;

  /// <summary>
  /// Optional FX to show when the attack is preparing. This object must not have a particle system with 'Play on awake'.
  /// This object will be activated when the attack starts, if it has child audio objects, they will be played. 
  /// If it has particle systems, they will be played, same happens with light components.
  /// </summary>
  public GameObject PrepareFX;

  public enum AttackState
  {
    Preparing,
    Attacking
  }

  private AttackState currentState;

  private float stateStartTime;

  private float attackTime;

  /// <summary>
  /// Reference to the enemy
  /// </summary>
  protected EnemyBehaviour enemy;

  /// <summary>
  /// gets called when the enemy starts preparing to attack
  /// </summary>
  public event System.Action OnPrepare;

  /// <summary>
  /// gets called when the enemy attacks
  /// </summary>
  public event System.Action OnAttack;

  /// <summary>
  /// AttackCount
  /// </summary>
  private int attackCount;

  /// <summary>
  /// Called in start
  /// </summary>
  public virtual void Start()
  {
    if (this.PrepareFX != null)
      this.PrepareFX.SetActive(false);

    // Clamping keeps the delayed shot inside the attack window, so a delay longer than AttackTime
    // still fires once before EndAttack.
    this.AttackDelay = Mathf.Clamp(this.AttackDelay, 0, this.AttackTime);
    enemy = GetComponent<EnemyBehaviour>();
    // The prepare effect is hidden on death so looping sound, particles or light do not outlive
    // the enemy.
    enemy.OnDie += enemy_OnDie;
    OnAttackTrigger = true;
  }

  private void PrepareFXHide()
  {
    if (PrepareFX == null) return;
    if (PrepareFX.audio != null)
      PrepareFX.audio.Stop();

    // A looping particle system is stopped but its object stays active, so already emitted
    // particles can finish. Only an effect without a particle system is deactivated.
    if (PrepareFX.particleSystem != null)
    {
      if (PrepareFX.particleSystem.loop) PrepareFX.particleSystem.Stop();
    }
    else
      PrepareFX.SetActive(false);
    if (PrepareFX.light != null) PrepareFX.light.enabled = false;
  }

  private void PrepareFXShow()
  {
    if (PrepareFX == null) return;
    PrepareFX.SetActive(true);
    // The check keeps a still-playing prepare sound from restarting. Each new play gets a slight
    // pitch variation between 0.95 and 1.05.
    if (PrepareFX.audio != null && !PrepareFX.audio.isPlaying)
    {
      PrepareFX.audio.pitch = GameMath.Random.NextFloat(0.95f, 1.05f);
      PrepareFX.audio.Play();
    }
    if (PrepareFX.particleSystem != null) PrepareFX.particleSystem.Play();
    if (PrepareFX.light != null) PrepareFX.light.enabled = true;
  }


  /// <summary>
  /// Hides the prepare effect when the enemy dies.
  /// </summary>
  private void enemy_OnDie(EnemyBehaviour arg1, bool arg2)
  {
    PrepareFXHide();
  }

  /// <summary>
  /// Returns if this attack can be performed
  /// </summary>
  /// <returns>True if the attack can be performed</returns>
  public virtual bool CanPerformAttack()
  {
    return true;
  }

  /// <summary>
  /// Starts the attack
  /// </summary>
  /// <param name="direction">Direction vector</param>
  public void StartAttack(ref Vector3 direction)
  {
    PrepareFXShow();
    OnAttackTrigger = true;
    // With no prepare time, preparing is skipped and the attack begins in this same call. The
    // one-time aim only happens when AimWhilePreparing is set.
    if (PrepareTime > 0)
    {
      currentState = AttackState.Preparing;
      stateStartTime = Time.time;
      if (OnPrepare != null) OnPrepare();
    }
    else
    {
      if (AimWhilePreparing)
      {
        Aim(ref direction);
      }
      BeginAttack(ref direction);
    }
  }

  [HideInInspector()]
  float currentAngleDamp;
  private void BeginAttack(ref Vector3 direction)
  {
    currentAngleDamp = 0;

    // With no attack duration, the attack fires and ends in the same call. OnAttack is then raised
    // after the enemy has already been told the attack ended.
    if (AttackTime > 0)
    {
      currentState = AttackState.Attacking;
      stateStartTime = Time.time;
      attackTime = AttackTime;
      // The random extension is added once per attack, so each attack lasts between AttackTime and
      // AttackTime + RandomAttackTime.
      if (RandomAttackTime > 0) attackTime += GameMath.Random.NextFloat(RandomAttackTime);
      DoBeginAttack(ref direction);
    }
    else
    {
      if (AimWhileShooting)
      {
        Aim(ref direction);
      }
      DoAttack();
      PrepareFXHide();
      EndAttack();
    }

    if (OnAttack != null) OnAttack();
  }

  private void EndAttack()
  {
    enemy.EndAttack();
  }

  protected virtual void DoAttack()
  {

  }

  /// <summary>
  /// If the attack can shoot, show the effects
  /// </summary>
  protected void ShowAttackEffects()
  {
    if (AttackFX != null)
    {
      if (AttackFX.particleSystem != null) AttackFX.particleSystem.Play();
      if (AttackFX.audio != null) AttackFX.audio.Play();
    }
    
  }

  protected virtual void DoBeginAttack(ref Vector3 direction)
  {

  }

  protected virtual void DoUpdateAttack(ref Vector3 moveSpeed, ref Vector3 direction)
  {

  }

  /// <summary>
  /// Update the attack
  /// </summary>
  /// <param name="moveSpeed">Movement speed and direction</param>
  /// <param name="moveSpeedDamp">Movement speed and direction damp</param>
  /// <param name="direction">Direction towards to the player</param>
  public void UpdateAttack(ref Vector3 moveSpeed, ref Vector3 moveSpeedDamp, ref Vector3 direction)
  {    
    // Movement is damped toward zero on every attack update, so the enemy slows to a stop while
    // attacking.
    moveSpeed = Vector3.SmoothDamp(moveSpeed, Vector3.zero, ref moveSpeedDamp, Inertia);
    
    float currentTime = Time.time - stateStartTime;
    currentTime *= enemy.SpeedMultiplier;
    switch (currentState)
    {
      case AttackState.Preparing:
        if (AimWhilePreparing)
        {
          Aim(ref direction);
        }
        if (currentTime >= PrepareTime)
        {
          BeginAttack(ref direction);
        }
        break;
      case AttackState.Attacking:

        if (AimWhileShooting)
        {
          Aim(ref direction);
        }

        // Elapsed time is scaled by SpeedMultiplier, so a multiplier of 2 fires after half the
        // real AttackDelay. Example: delay 0.5 with multiplier 2 fires 0.25 s after attacking
        // starts.
        if (currentTime - AttackDelay >= 0f)
        {
          // OnAttackTrigger makes DoAttack run exactly once per attack, on the first frame past
          // the delay. Every later frame goes to DoUpdateAttack instead.
          if (OnAttackTrigger)
          {
            OnAttackTrigger = false;
            DoAttack();
            if (PrepareFX != null) PrepareFXHide();
          }
          else
          {
            DoUpdateAttack(ref moveSpeed, ref direction);
          }
        }

        // This check runs after the firing block, so even when the delay and the end fall in the
        // same frame, DoAttack still runs before EndAttack.
        if (currentTime >= attackTime)
        {
          // The trigger is re-armed here so the next attack fires again. StartAttack also re-arms
          // it.
          OnAttackTrigger = true;
          EndAttack();
        }

        break;
    }
  }
}
