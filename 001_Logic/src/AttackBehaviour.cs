/*
 * Base component for attacks. Subclasses implement Attack to spawn projectiles, rays or
 * explosions, and this class supplies the shared attack sound and the hurt, kill and
 * periodic-damage events. Awake finds the sibling EnemyBehaviour and creates an AudioSource only
 * when attackSounds has clips, so an override of Awake must call base.Awake before PlaySound can
 * work. Subclasses call CheckStateEffect once for each thing they spawn and PlaySound once per
 * Attack, and damage receivers report back through the Did methods.
 */
using UnityEngine;
using System;
using Lorrevia.Utils;

public abstract class AttackBehaviour : MonoBehaviour, IDamageSource
{

    /// <summary>
    /// With these values the sound falls off linearly from a minDistance of 6 (60 / 10) out to 60.
    /// </summary>
    private float attackSoundDistance = 60f;
    private float attackSoundVolume = 1f;

    public AudioClip[] attackSounds;

    AudioSource source;

    protected EnemyBehaviour enemy;

    public event Action<GameObject, DamageStruct> OnHurt;
    public event Action<GameObject, DamageStruct> OnPeriodicHurt;
    public event Action<GameObject> OnPeriodicHit;
    public event Action<GameObject> OnKill;

    public abstract void Attack(GameObject attacker, Teams team, Vector3 position, Quaternion direction, float damageMultiplier, StateEffect? stateEffectChance = null);

    public virtual void Awake() {
        enemy = GetComponent<EnemyBehaviour>();

        if (attackSounds != null && attackSounds.Length > 0)
        {
            GameObject target = gameObject;

            WeaponScript weaponScript = GetComponent<WeaponScript>();

            // When a WeaponScript is present, the sound plays from its AttackTransform object
            // instead of this one.
            if (weaponScript != null) target = weaponScript.AttackTransform;

            if (source == null)
            { 
                source = target.AddComponent<AudioSource>();
                source.maxDistance = attackSoundDistance;
                source.dopplerLevel = 0;
                source.playOnAwake = false;
                source.minDistance = attackSoundDistance / 10f;
                source.volume = attackSoundVolume;
                // Unity priorities run from 0 (highest) to 256, so 150 ranks attack sounds below
                // the default of 128.
                source.priority = 150;
                source.rolloffMode = AudioRolloffMode.Linear;
                source.bypassEffects = false;
                source.bypassListenerEffects = false;
                source.bypassReverbZones = false;

            
            }
        }
    }


	public virtual void OnEnable()
	{
		// Parar el sonido del ataque
		if (source != null) source.Stop();
    }

	public virtual bool CanPerformAttack()
    {
        return true;
    }

    protected void PlaySound()
    {
        if (attackSounds != null && attackSounds.Length > 0)
        {
            // pick sound
            AudioClip clip = GameMath.Random.PickOne(attackSounds);
            if (clip == null) return;

            // If a clip is still playing, PlayOneShot layers the new clip over it instead of
            // cutting it off.
            if (source.isPlaying) {
                source.PlayOneShot(clip);
                
            }
            else { 
                source.clip = clip;
                source.Play();
            }

            // The pitch jitter of up to 3% is set after playback starts, so it changes the sound
            // just started and any sounds still overlapping on this source.
            source.pitch = GameMath.Random.NextFloat(0.97f, 1.03f);
        }
    }

    
    protected static EnemyStateEffects CheckStateEffect(StateEffect? stateEffect) {
        if (stateEffect != null) {
            var effect = (StateEffect)stateEffect;
            // Each call rolls on its own, so an attack that spawns several projectiles can give
            // the effect to some of them and not to others.
            if (GameMath.Random.RollDice(effect.Chance)) {
                return effect.Effect;
            }
        }
        return EnemyStateEffects.None;
    }

    public void DidHurt(GameObject damageReceiver, DamageStruct damage)
    {
        // The null checks let these methods run when nothing is subscribed.
        if (OnHurt != null)
            OnHurt(damageReceiver, damage);
    }

    public void DidKill(GameObject damageReceiver)
    {
        if (OnKill != null) OnKill(damageReceiver);
    }


    public void DidPeriodicHurt(GameObject damageReceiver, DamageStruct damage) {
        if (OnPeriodicHurt != null) OnPeriodicHurt(damageReceiver, damage);
    }

    public void DidPeriodicHit(GameObject damageReceiver) {
        if (OnPeriodicHit != null) OnPeriodicHit(damageReceiver);
    }

}
