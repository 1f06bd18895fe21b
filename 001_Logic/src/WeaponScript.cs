/*
 * Runs a player weapon as a per-frame state machine. The weapon fades in, waits in Ready, can pass
 * through optional Prepare and PreShoot delays, shoots, and finally fades out. Awake binds the
 * first AttackBehaviour as the primary attack and an optional second one as the alternate, and
 * routes their hit, damage and kill events to the player and to GameStats. Init must be called
 * before Update, because fire rate, mana checks, input and switch speed all come from the player
 * scripts. Fire aims along the camera, can be adjusted by AutoAim, launches the attack and spends
 * mana. A FadeOut request made while shooting or fading in is deferred through a flag.
 */
using System;
using UnityEngine;

/// <summary>
/// Base weapon implementation.
/// </summary>
public class WeaponScript : MonoBehaviour
{
    /// <summary>
    /// FireRate for this gun
    /// </summary>
    public float FireRate = 4f;
    
    /// <summary>
    /// Shots per second for alternate attacks, before the category factor is applied. The cooldown
    /// after any shot uses the rate of that shot's own type.
    /// </summary>
    public float AlternateFireRate = 4f;

    /// <summary>
    /// Mana usage each time fired, positive means mana extraction
    /// </summary>
    public float ManaUsage = 1f;
    
    /// <summary>
    /// Mana that alternate attacks pass to CanShoot, UseAmmo and GameStats, just as ManaUsage does
    /// for primary attacks.
    /// </summary>
    public float AlternateManaUsage = 4f;

    /// <summary>
    /// Instance of the crosshair object asset
    /// </summary>
    public string Crosshair = "Crosshair";

    /// <summary>
    /// The recoil for this weapon when firing.
    /// </summary>
    public float Recoil = 0.5f;
    
    public float AlternateRecoil = 0.5f;

    /// <summary>
    /// The power of the little rumble upon shooting this gun.
    /// </summary>
    [Range(0, 1)]
    public float VibrationPower = 0.7f;
    
    /// <summary>
    /// The time that the rumble lasts.
    /// </summary>
    public float VibrationTime = 0.2f;
    
    [Range(0, 1)]
    public float AlternateVibrationPower = 0.7f;
    
    /// <summary>
    /// The time that the rumble lasts.
    /// </summary>
    public float AlternateVibrationTime = 0.2f;

    /// <summary>
    /// Key for GameStats records and for the WeaponDefinition lookup in CreatePick.
    /// </summary>
    public string Id;
    public string IconId;
    /// <summary>
    /// Sent to the player logic for the fire rate factor, damage boost and mana checks. Running out
    /// of mana switches to the Free category, except when this weapon is already Free.
    /// </summary>
    public WeaponCategories weaponCategory;
    /// <summary>
    /// An Automatic weapon keeps firing from Shooting while the button holds. A Semiautomatic
    /// weapon returns to Ready after every shot.
    /// </summary>
    public WeaponShootTypes shootType;

    public enum WeaponStates {
        Ready,
        Preparing,
        Shooting,
        PreShoot,
        FadeIn,
        FadeOut
    }

    /// <summary>
    /// Starts in FadeIn, so Update counts out the fade-in length before the weapon first becomes
    /// Ready.
    /// </summary>
    private WeaponStates weaponState = WeaponStates.FadeIn;
    public WeaponStates WeaponState {
        get { return weaponState; }
    }

    public enum WeaponAttackType {
        Primary,
        Alternate
    }
    
    
    /// <summary>
    /// Seconds spent in Preparing before a shot that starts from Ready; 0 skips this state. Repeat
    /// automatic shots never enter Preparing.
    /// </summary>
    public float PrepareTime = 0.15f;
    public GameObject AttackTransform;
    /// <summary>
    /// Raised from Update once fadeTime passes the FadeOut clip length. Update then resets fadeTime
    /// but leaves the state at FadeOut.
    /// </summary>
    public event System.Action OnFadeOut;
    public event System.Action OnFire;
    public event System.Action OnPrepare;
    public event System.Action OnPreShoot;
    /// <summary>
    /// Together with Effect, builds the StateEffect passed to primary attacks.
    /// </summary>
    public float EffectChance;
    public EnemyStateEffects Effect;
    
    public float AlternateEffectChance;
    public EnemyStateEffects AlternateEffect;

    public bool ChineseTaboo;
    /// <summary>
    /// Records a fade-out that was requested while Shooting or FadeIn. Update acts on it after the
    /// shot or when the fade-in completes.
    /// </summary>
    private bool fadingOut;
    
    /// <summary>
    /// Example: FireRate 4 with a category factor of 1.5 gives 6 shots/s, which is a cooldown of
    /// 1/6 ≈ 0.167 s.
    /// </summary>
    public float ActualFireRate
    {
        get {
            return FireRate * playerLogicScript.GetFireRateFactor(weaponCategory);
        }
    }
    
    public float ActualAlternateFireRate
    {
        get {
            return AlternateFireRate * playerLogicScript.GetFireRateFactor(weaponCategory);
        }
    }
    
    public float GetActualFireRate(WeaponAttackType attackType) {
        return attackType == WeaponAttackType.Primary ? ActualFireRate : ActualAlternateFireRate;
    }

    /// <summary>
    /// The primary attack comes from the first AttackBehaviour on this object; the alternate
    /// attack, if any, comes from the second.
    /// </summary>
    private AttackBehaviour attackBehaviour;
    private AttackBehaviour alternateAttackBehaviour;
    private PlayerLogicScript playerLogicScript;
    private PlayerMoveScript playerMoveScript;

    /// <summary>
    /// True only when Awake found a second AttackBehaviour. Input for the alternate button is
    /// ignored otherwise.
    /// </summary>
    public bool HasAlternateAttack {
        get { return alternateAttackBehaviour != null; }
    }

    /// <summary>
    /// Incremented once per Fire call.
    /// </summary>
    private int totalShots;
    
    public int TotalShots {
        get { return totalShots;}
    }

    /// <summary>
    /// Standard leads the shot of projectile attacks toward a moving target. NoPrediction aims
    /// straight at the target's centre. Disabled leaves the aim untouched.
    /// </summary>
    public enum AutoAimBehaviors {
        Standard,
        NoPrediction,
        Disabled
    }

    public AutoAimBehaviors AutoAimBehavior;
    /// <summary>
    /// Inits the weapon with current player values.
    /// </summary>
    public void Init(PlayerLogicScript logicScript, PlayerMoveScript moveScript) {
        playerLogicScript = logicScript;
        playerMoveScript = moveScript;
    }
	
	/// <summary>
	/// The Time.time of the most recent Fire call. Before any shot it holds -FireRate, set by
	/// Awake.
	/// </summary>
	public float LastShotTime
	{
		get { return lastShot; }
	}

    private float lastShot;
    /// <summary>
    /// Chooses which fire rate governs the cooldown that Update checks.
    /// </summary>
    private WeaponAttackType lastShotType;
    
    void Awake ()
    {
        // Places the last shot in the past so the first cooldown check passes. Example: FireRate 4
        // gives lastShot = -4, and at time 0 the check 0 - (-4) ≥ 0.25 succeeds.
        lastShot = -FireRate;

        // Set attack behaviours. Because the attack behaviours are done by means of event, we can avoid
        // a complex mechanism where different attacks are in a particular order, but we should make sure
        // they'll be triggered in that order.
        AttackBehaviour[] attackBehaviours = GetComponents<AttackBehaviour>();
        // Components after the second are ignored. Having none at all throws.
        if (attackBehaviours.Length >= 1) {
            attackBehaviour = attackBehaviours[0];
            attackBehaviour.OnHurt += attackBehaviour_OnHurt;
            attackBehaviour.OnPeriodicHit += attackBehaviour_OnPeriodicHit;
            attackBehaviour.OnPeriodicHurt += attackBehaviour_OnPeriodicHurt;
            attackBehaviour.OnKill += attackBehaviour_OnKill;
        } else {
            throw new Exception("Attack behavior not set");
        }
        
        // This only works for guns...
        if (attackBehaviours.Length >= 2) {
            alternateAttackBehaviour = attackBehaviours[1];
            alternateAttackBehaviour.OnHurt += attackBehaviour_OnHurt;
            alternateAttackBehaviour.OnPeriodicHit += attackBehaviour_OnPeriodicHit;
            alternateAttackBehaviour.OnPeriodicHurt += attackBehaviour_OnPeriodicHurt;
            alternateAttackBehaviour.OnKill += attackBehaviour_OnKill;
        } else {
            alternateAttackBehaviour = null;
        }

        // Needs a legacy Animation with clips named FadeOut and FadeIn. The stored lengths are at
        // speed 1. Update scales elapsed time by WeaponSwitchSpeed to match the playback speed.
        // Example: a 0.5 s clip at speed 2 finishes after 0.25 s of real time.
        fadeOutDuration = animation["FadeOut"].length;
        fadeInDuration = animation["FadeIn"].length;
    }

    /// <summary>
    /// Periodic damage from either attack is credited to the player and to GameStats under this
    /// weapon's Id.
    /// </summary>
    void attackBehaviour_OnPeriodicHurt (GameObject obj, DamageStruct damage)
    {
        playerLogicScript.AddWeaponDamage(this, damage.Damage);
        GameStats.AddWeaponDamage(Id, damage.Damage);
    }

    /// <summary>
    /// A periodic hit is counted with no damage figure.
    /// </summary>
    void attackBehaviour_OnPeriodicHit (GameObject obj)
    {
        playerLogicScript.AddWeaponHit(this);
        GameStats.AddWeaponHit(Id);
    }

    /// <summary>
    /// A direct hit is counted together with its damage.
    /// </summary>
    void attackBehaviour_OnHurt (GameObject obj, DamageStruct damage)
    {
        playerLogicScript.AddWeaponHit(this, damage.Damage);
        GameStats.AddWeaponHit(Id, damage.Damage);
    }
    
    /// <summary>
    /// Kills are recorded only in GameStats, not on the player logic.
    /// </summary>
    void attackBehaviour_OnKill (GameObject obj)
    {
        GameStats.AddWeaponKill(Id);
    }

    /// <summary>
    /// Starts the "fading out" process for the weapon.
    /// </summary>
    public void FadeOut() {
        FadeOut(false);
    }
    
    /// <summary>
    /// With force, the fade-out starts at once in any state. Otherwise, Ready, Preparing and
    /// PreShoot start it now, which drops any pending shot. FadeOut ignores the call. Shooting and
    /// FadeIn only set fadingOut for Update to act on.
    /// </summary>
    public void FadeOut(bool force) {
        if(force) {
            StartFadeOut();
            return;
        }

        switch(this.weaponState) {
        case WeaponStates.Ready:
        case WeaponStates.Preparing:
        case WeaponStates.PreShoot:
            StartFadeOut();
            break;
        case WeaponStates.FadeOut:
            break;
        default:
            this.fadingOut = true;
            return;
        }        
    }
    
    /// <summary>
    /// Clears the deferred flag and restarts fadeTime. The clip speed is set after Play so that it
    /// applies to this playback.
    /// </summary>
    private void StartFadeOut() {
        this.weaponState = WeaponStates.FadeOut;
        animation.Play("FadeOut");
        animation ["FadeOut"].speed = playerLogicScript.WeaponSwitchSpeed;
        this.fadeTime = 0f;
        this.fadingOut = false;
    }

    /// <summary>
    /// Leaves fadingOut untouched, so a FadeOut request made during this fade-in is still carried
    /// out when the fade-in ends.
    /// </summary>
    public void FadeIn() {
        this.weaponState = WeaponStates.FadeIn;
        this.animation.Play("FadeIn");
        this.animation ["FadeIn"].speed = playerLogicScript.WeaponSwitchSpeed;
        this.fadeTime = 0f;
    }
    
    /// <summary>
    /// The attack type chosen on entering Preparing or PreShoot. It is fired when that timer
    /// expires.
    /// </summary>
    private WeaponAttackType nextAttackType;
    /// <summary>
    /// Shared by fade-in and fade-out, and reset at each fade transition.
    /// </summary>
    private float fadeTime;
    private float fadeOutDuration;
    private float fadeInDuration; 
    /// <summary>
    /// These accumulate Time.deltaTime from the moment Prepare or PreShoot resets them.
    /// </summary>
    private float prepareTime;
    private float preShootTime;
    
    void Update() {
        // Do nothing while the game is paused
        if (StageScript.Instance.IsPaused) {
            // The timers do not advance while paused. The cooldown uses Time.time, so it keeps
            // running.
            return;
        }

        // Can't move? Can't shoot!
        if (!playerLogicScript.CanMove) {
            // Every state freezes here, fades included.
            return;
        }
        
        float actualFireRate = GetActualFireRate(lastShotType);

        switch(weaponState) {
            case WeaponStates.Shooting:
                // If we released the attack button before the weapon is ready to fade out (during shooting),
                // the weapon should fade out just after the next shot 
                if (this.fadingOut && Time.time - lastShot >= 0.5f/actualFireRate) {
                    StartFadeOut();
                    goto case WeaponStates.FadeOut;   
                } else if ((Time.time - lastShot) >= 1 / actualFireRate) {                    
                    switch(shootType) {
                        case WeaponShootTypes.Automatic: {
                            // Check input and mana status
                            bool didFire = false;
                            bool primaryAttack = playerMoveScript.InputGroup.GetButtonValue(InputButtons.Attack);
                            bool secondaryAttack = HasAlternateAttack && playerMoveScript.InputGroup.GetButtonValue(InputButtons.AltAttack);
                            
                            if (playerMoveScript.Sprinting || playerMoveScript.DisableAttack) {
                                primaryAttack = secondaryAttack = false;
                            }
                            
                            if (primaryAttack || secondaryAttack) {
                                bool canFire = false;
                                // Primary takes precedence when both buttons are down. Each attack
                                // is checked against its own mana cost.
                                if (primaryAttack) {
                                    canFire = playerLogicScript.CanShoot(weaponCategory, ManaUsage, false);
                                } else if (secondaryAttack) {
                                    canFire = playerLogicScript.CanShoot(weaponCategory, AlternateManaUsage, true);
                                }
                                
                                if (canFire) {
                                    didFire = true;
                                    
                                    // Shoot
                                    if (PreShootTime > 0) {
                                        PreShoot(primaryAttack ? WeaponAttackType.Primary : WeaponAttackType.Alternate);
                                    } else {
                                        Fire(primaryAttack ? WeaponAttackType.Primary : WeaponAttackType.Alternate);
                                    }
                                }
                            }
                            
                            // A failed mana check also ends up here. The goto to Ready below
                            // re-runs that check in the same frame, where a non-Free weapon
                            // switches to Free.
                            if (!didFire) {
                                weaponState = WeaponStates.Ready;
                            }
                            
                            break;
                        } //closing for automatic guns
                        // A semiautomatic weapon needs a new Ready cycle for each shot.
                        case WeaponShootTypes.Semiautomatic:
                            // Can't shoot in semixautomatic after a shoot
                            weaponState = WeaponStates.Ready;
                            break;
                    }

                    if (weaponState == WeaponStates.Ready) {
                        // Jumps into Ready so input is read again in this frame rather than one
                        // frame later.
                        goto case WeaponStates.Ready;
                    }
                }
                break;
            case WeaponStates.Ready:
                // Check input. Putting here the rest of the actions, like alt attacks and mana comprovations
                // is probably cheaper than doing it on fixedupdate
                bool startAttack = false;
                bool alternateAttack = false;
                switch(shootType) {
                    case WeaponShootTypes.Automatic: {
                        bool primaryAttack = playerMoveScript.InputGroup.GetButtonValue(InputButtons.Attack);
                        bool secondaryAttack = HasAlternateAttack && playerMoveScript.InputGroup.GetButtonValue(InputButtons.AltAttack);
                        
                        if (playerMoveScript.Sprinting || playerMoveScript.DisableAttack) {
                            // Sprinting cancels the button presses
                            primaryAttack = secondaryAttack = false;
                        }

                        if (primaryAttack || secondaryAttack) {
                            // Input during the cooldown is dropped, not queued.
                            if (Time.time - lastShot >= 1 / actualFireRate) {
                                startAttack = true;
                                
                                // Alternate is used only when primary is not pressed.
                                alternateAttack = !primaryAttack;
                            }
                        }
                        break;
                    }
                    case WeaponShootTypes.Semiautomatic: {
                        // The primary button is read with IsPressed here, unlike the automatic
                        // branch. The alternate button still uses GetButtonValue.
                        bool primaryAttack = playerMoveScript.InputGroup.IsPressed(InputButtons.Attack);
                        bool secondaryAttack = HasAlternateAttack && playerMoveScript.InputGroup.GetButtonValue(InputButtons.AltAttack);
                        
                        if (playerMoveScript.Sprinting || playerMoveScript.DisableAttack) {
                            // Sprinting cancels the button presses
                            primaryAttack = secondaryAttack = false;
                        }
                        
                        if (primaryAttack || secondaryAttack) {
                            if (Time.time - lastShot >= 1 / actualFireRate) {
                                startAttack = true;
                                
                                alternateAttack = !primaryAttack;
                            }
                        }
                        break;
                    }
                }
                    
                if (startAttack) {
                    bool canShoot = playerLogicScript.CanShoot(weaponCategory, alternateAttack ? AlternateManaUsage : ManaUsage, alternateAttack);
                    
                    if (canShoot) {
                        // Prepare takes precedence. Preparing fires directly, so when PrepareTime
                        // and PreShootTime are both set, the first shot skips PreShoot.
                        if (PrepareTime > 0) {
                            Prepare(alternateAttack ? WeaponAttackType.Alternate : WeaponAttackType.Primary);
                        } else if (PreShootTime > 0) {
                            PreShoot(alternateAttack ? WeaponAttackType.Alternate : WeaponAttackType.Primary);
                        } else {
                            Fire(alternateAttack ? WeaponAttackType.Alternate : WeaponAttackType.Primary);
                        }
                    } else if (weaponCategory != WeaponCategories.Free) {
                        // Not enough ammo? Fade out!
                        playerMoveScript.SwitchWeapon(WeaponCategories.Free);
                    }
                }
                break;
            case WeaponStates.Preparing:
                prepareTime += Time.deltaTime;
                // Mana is checked again after the delay. If it fails on a Free weapon, the state
                // stays Preparing and tries again next frame.
                if (prepareTime >= PrepareTime) {
                    float manaUsage = nextAttackType == WeaponAttackType.Primary ? ManaUsage : AlternateManaUsage;
                    bool canShoot = playerLogicScript.CanShoot(weaponCategory, manaUsage, nextAttackType == WeaponAttackType.Alternate);

                    if (canShoot) {
                        Fire(nextAttackType);
                    } else if (weaponCategory != WeaponCategories.Free) {
                        // Not enough ammo? Fade out!
                        playerMoveScript.SwitchWeapon(WeaponCategories.Free);
                    }
                }
                break;
            case WeaponStates.PreShoot:
                preShootTime += Time.deltaTime;
                // Same re-check as in Preparing. PreShoot likewise stays in place on a Free weapon
                // that cannot shoot.
                if (preShootTime >= PreShootTime) {
                    float manaUsage = nextAttackType == WeaponAttackType.Primary ? ManaUsage : AlternateManaUsage;
                    bool canShoot = playerLogicScript.CanShoot(weaponCategory, manaUsage, nextAttackType == WeaponAttackType.Alternate);

                    if (canShoot) {
                        Fire(nextAttackType);
                    } else if (weaponCategory != WeaponCategories.Free) {
                        // Not enough ammo? Fade out!
                        playerMoveScript.SwitchWeapon(WeaponCategories.Free);
                    }
                }
                break;
            case WeaponStates.FadeOut:
                fadeTime += Time.deltaTime * playerLogicScript.WeaponSwitchSpeed;
                // Because the state stays FadeOut, OnFadeOut can fire again after each further
                // fadeOutDuration.
                if (fadeTime > fadeOutDuration) {
                    fadeTime = 0f;
                    if (OnFadeOut != null) {
                        OnFadeOut();
                    }
                }
                break;
            case WeaponStates.FadeIn:
                fadeTime += Time.deltaTime * playerLogicScript.WeaponSwitchSpeed;
                // A completed fade-in goes either to the deferred fade-out or to Ready, and that
                // state is handled in the same frame.
                if (fadeTime > fadeInDuration) {
                    fadeTime = 0f;
                    if (fadingOut) {
                        StartFadeOut();
                        goto case WeaponStates.FadeOut;
                    } else {
                        weaponState = WeaponStates.Ready;
                        goto case WeaponStates.Ready;
                    }
                }
                break;
        }
    }
    
    /// <summary>
    /// Seconds spent in PreShoot before a shot. Unlike PrepareTime, it also applies to repeat
    /// automatic shots.
    /// </summary>
    public float PreShootTime;

    /// <summary>
    /// Sets the state, zeroes prepareTime and remembers the attack type, then raises OnPrepare.
    /// </summary>
    private void Prepare(WeaponAttackType attackIndex) {
        weaponState = WeaponStates.Preparing;
        prepareTime = 0;
        nextAttackType = attackIndex;
        if (OnPrepare != null) {
                    OnPrepare();
                }

    }

    /// <summary>
    /// Sets the state, zeroes preShootTime and remembers the attack type, then raises OnPreShoot.
    /// </summary>
    private void PreShoot(WeaponAttackType attackIndex) {
        weaponState = WeaponStates.PreShoot;
        preShootTime = 0;
        nextAttackType = attackIndex;
        
        if (OnPreShoot != null) {
                    OnPreShoot();
                }
    }
    

    
    /// <summary>
    /// Stamps lastShot and lastShotType first, which the cooldown checks in Update depend on.
    /// </summary>
    private void Fire(WeaponAttackType attackIndex) {
        // Prepare the shoot
        weaponState = WeaponStates.Shooting;
        lastShotType = attackIndex;
        lastShot = Time.time;
        
        bool alternateAttack = lastShotType == WeaponAttackType.Alternate;

        float attackEffectChance = alternateAttack ? AlternateEffectChance : EffectChance;
        StateEffect stateEffect = new StateEffect(alternateAttack ? AlternateEffect : Effect, attackEffectChance);

        // Get camera direction
        Vector3 originCam = Camera.main.transform.position;

        if (AttackTransform == null) {
            // Without an AttackTransform, the primary behaviour always fires from the camera pose,
            // even for alternate shots. Damage is scaled by DamageBoost × CategoryDamageBoost,
            // e.g. 1.2 × 1.5 = 1.8.
            attackBehaviour.Attack(playerMoveScript.hitbox, Teams.Player, originCam, Camera.main.transform.rotation, playerLogicScript.DamageBoost * playerLogicScript.CategoryDamageBoost(weaponCategory), stateEffect);
        } else {
            RaycastHit hit = new RaycastHit();
            Vector3 origin = AttackTransform.transform.position;
            // This is the default target when the ray hits nothing.
            Vector3 target = originCam + (Camera.main.transform.forward * GameGlobals.WeaponMaxAimDistance);

            // The mask 1 << LayerLevel limits the ray to level geometry, so characters do not stop
            // it.
            if (Physics.Raycast(originCam, Camera.main.transform.forward, out hit, GameGlobals.WeaponMaxAimDistance, 1 << GameGlobals.LayerLevel)) {
                // **NOTE** If there's something in front of you within 5 meters, this hit is discarded to improve gameplay.
                if (hit.distance <= GameGlobals.WeaponMinAimDistance) {
                    // The target is pushed out to WeaponMinAimDistance along the view ray. This
                    // keeps the direction from muzzle to target close to the camera direction.
                    target = originCam + (Camera.main.transform.forward * GameGlobals.WeaponMinAimDistance);
                } else {
                    target = hit.point;
                }
            }
            
            AttackBehaviour behaviour = alternateAttack ? alternateAttackBehaviour : attackBehaviour; 
            // Aiming from the muzzle at the camera's target makes the shot converge on what the
            // camera sees.
            Quaternion rotation = Quaternion.LookRotation(target-origin);
            
            if (playerMoveScript.AutoAim) {
                // AutoAim can replace the rotation. The target it updates is not used after this
                // point.
                AutoAim(behaviour, origin, ref target, ref rotation);
            }
            
            behaviour.Attack(playerMoveScript.hitbox, Teams.Player, origin, rotation, playerLogicScript.DamageBoost * playerLogicScript.CategoryDamageBoost(weaponCategory), stateEffect);
        }

        // Spends the same amount that CanShoot checked for this attack type.
        playerLogicScript.UseAmmo(weaponCategory, alternateAttack ? AlternateManaUsage : ManaUsage, alternateAttack);

        if (OnFire != null) {
            OnFire();
        }

        playerMoveScript.WeaponFired(this);
        GameStats.AddWeaponShot(Id, alternateAttack ? AlternateManaUsage : ManaUsage);
		
		totalShots++;
    }
	
	/// <summary>
	/// Returns null when no WeaponDefinition exists for Id.
	/// </summary>
	public GameObject CreatePick(Vector3 position, bool isPlayerDrop) {
		WeaponDefinition def = WeaponDefinitionManager.GetWeapon(Id);
		if(def != null) {
			return def.CreatePick(position, isPlayerDrop);
		}
		
		return null;
	}

    public void AutoAim(AttackBehaviour ab, Vector3 origin, ref Vector3 target, ref Quaternion direction) {
        if (AutoAimBehavior == AutoAimBehaviors.Disabled) {
            return;
        }

        // The cone narrows with distance, from 25° at 0 to 12.5° at 40 units and beyond. A
        // candidate is accepted when it lies within half the cone. Example: at 20 units the cone
        // is 18.75°, so the angle must be ≤ 9.375°.
        float aimRange = 100.0f;
        float aimCone = 25.0f;
        float aimCone2 = 12.50f;
        float aimChangeDistance = 40.0f;

        Collider bestTarget = null;
        float bestRange = float.MaxValue;

        // Only colliders on the character layer within 100 units of the muzzle are considered.
        Collider[] targets = Physics.OverlapSphere(origin, aimRange, 1 << GameGlobals.LayerCharacter);

        Vector3 dir = direction * Vector3.forward;

        foreach(Collider collider in targets) {
            // Can't aim to myself.
            if (collider.gameObject == playerMoveScript.hitbox) {
                continue;
            }

            // Currently only two valid objects to aim to: The Obelisk and enemies.
            if (collider.GetComponent<EnemyBehaviour>() != null || collider.GetComponent<ObeliskScript>() != null) {
                // The nearest point of the bounds is used for both distance and angle, which makes
                // large targets easier to acquire.
                Vector3 bestPoint = collider.ClosestPointOnBounds(origin);
                Vector3 towards = bestPoint - origin;
                float distance = towards.magnitude;

                // Only targets closer than the best so far are tested, so the nearest target
                // inside the cone wins.
                if (distance < bestRange) {
                    float angleVariation = Mathf.Lerp(aimCone, aimCone2, Mathf.Clamp01(distance / aimChangeDistance));
                    if (Vector3.Angle(dir, towards) <= angleVariation * 0.5f) {
                        bestTarget = collider;
                        bestRange = distance;
                    }
                }
            }
        }

        if (bestTarget != null) {
            target = bestTarget.bounds.center;

            if (AutoAimBehavior == AutoAimBehaviors.Standard) {
                // Standard aim leads only projectile attacks. For other behaviours the rotation
                // stays as the caller computed it.
                ProjectileAttackBehaviour pab = ab as ProjectileAttackBehaviour;

                if (pab == null) {
                    return;
                }

                // The speed is read from the first projectile prefab's ProjectileScript.
                float speed = pab.Projectiles[0].GetComponent<ProjectileScript>().Speed;
                float travelTime = 0.25f;

                Vector3 velocity = Vector3.zero;

                // A target without a rigidbody is treated as stationary.
                if (bestTarget.rigidbody != null) {
                    velocity = bestTarget.rigidbody.velocity;
                }

                Vector3 interceptDirection = GameGlobals.InterceptDirection(target, Lorrevia.Utils.GameMath._XZ(velocity), origin, speed, travelTime);
                direction = Quaternion.LookRotation(interceptDirection, Vector3.up);
            } else {
                // Aims straight at the centre of the target's bounds, with no lead.
                direction = Quaternion.LookRotation(Vector3.Normalize(target-origin), Vector3.up);
            }
        }
    }
}
