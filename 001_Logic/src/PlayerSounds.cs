/*
 * Plays player sounds in answer to jump, pickup, hurt, periodic-hurt and death events from the
 * movement and logic components on the same object. When the character class names a sound bank,
 * Start replaces each jump, hurt and death clip with the resource of the same name carrying that
 * bank prefix. Voice clips go through playVoice, so a new voice waits until the previous one has
 * run its length. Other clips either restart the single AudioSource or overlap as one-shots.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(PlayerMoveScript))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PlayerLogicScript))]
class PlayerSounds : MonoBehaviour {
	public AudioClip[] JumpSounds;
	public AudioClip[] HurtSounds;
	public AudioClip[] DeathSounds;
	public AudioClip PickupManaSound;
	public AudioClip PickupHealthSound;
	public AudioClip PickupExpSound;
	public AudioClip PickupKeySound;
	public AudioClip PickupWeaponSound;
	public AudioClip PickupScoreSound;
	float lastVoiceStart;
	float lastVoiceLength;

	// Use this for initialization
	void Start () {
		var logic = gameObject.GetComponent<PlayerLogicScript>();
		gameObject.GetComponent<PlayerMoveScript>().OnJump += PlayerSounds_OnJump;
		logic.OnPickup += OnPickup;
		logic.OnHurt += OnHurt;
		logic.OnPeriodicHurt += OnPeriodicHurt;
		logic.OnDie += OnDie;
		var soundBank = logic.CharacterClass.SoundBankPrefix;
		if (soundBank == null || soundBank.Length <= 0) {
			return;
		}
		Debug.Log("Loading SoundBank " + logic.CharacterClass.SoundBankPrefix);
		for(int i = 0; i < JumpSounds.Length; i++) {
			// Uses each inspector clip's name as the suffix: with bank prefix "A", a clip named
			// "Jump1" is replaced by Sounds/Player/AJump1. The inspector arrays must therefore
			// already hold clips.
			JumpSounds[i] = Resources.Load<AudioClip>("Sounds/Player/" + soundBank + JumpSounds[i].name);
		}
		for(int i = 0; i < HurtSounds.Length; i++) {
			HurtSounds[i] = Resources.Load<AudioClip>("Sounds/Player/" + soundBank + HurtSounds[i].name);
		}
		for(int i = 0; i < DeathSounds.Length; i++) {
			DeathSounds[i] = Resources.Load<AudioClip>("Sounds/Player/" + soundBank + DeathSounds[i].name);
		}
	}
	
	private void OnPeriodicHurt(float damage) {
		if (HurtSounds == null || HurtSounds.Length <= 0) {
			return;
		}
		// Periodic damage shares the hurt voices and their playVoice spacing.
		playVoice(Lorrevia.Utils.GameMath.Random.PickOne(HurtSounds));
	}
	
	private void OnDie() {
		if (DeathSounds == null || DeathSounds.Length <= 0) {
			return;
		}
		playClip(Lorrevia.Utils.GameMath.Random.PickOne(DeathSounds));
	}
	
	private void OnHurt(DamageStruct obj) {
		if (HurtSounds == null || HurtSounds.Length <= 0) {
			return;
		}
		playVoice(Lorrevia.Utils.GameMath.Random.PickOne(HurtSounds));
	}
	
	private void OnPickup(IPickupScript obj) {
		// This pitch only reaches pickups that end up as one-shots, because playClip picks a new
		// pitch whenever it restarts the source.
		audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
		var pickup = obj as PickupScript;
		if (pickup != null) {
			switch (pickup.PickupType) {
			// Pickup types without their own case use the mana sound. The mana, experience and
			// health sounds pass force, so they cut off whatever is playing; score does not.
			default:
				if (PickupManaSound != null) {
					playClip(PickupManaSound, true);
				}
				break;
			case PickupTypes.Experience:
			case PickupTypes.ScavengeItem:
				if (PickupExpSound != null) {
					playClip(PickupExpSound, true);
				}
				break;
			case PickupTypes.Health:
				if (PickupHealthSound != null) {
					playClip(PickupHealthSound, true);
				}
				break;
			case PickupTypes.Score:
				if (PickupScoreSound != null) {
					playClip(PickupScoreSound);
				}
				break;
			}
		}
		else if (obj is WeaponPickupScript) {
			if (PickupWeaponSound == null) {
				return;
			}
			var weaponPickup = obj as WeaponPickupScript;
			if (weaponPickup != null) {
				playClip(PickupWeaponSound);
			}
			
		}
		else if (obj is KeyPickupScript) {
			if (PickupKeySound != null) {
				playClip(PickupKeySound);
			}
		}
	}
	
	private void PlayerSounds_OnJump () {
		if (JumpSounds == null || JumpSounds.Length <= 0) {
			return;
		}
		playVoice(Lorrevia.Utils.GameMath.Random.PickOne(JumpSounds));
	}
	
	private void playVoice(AudioClip clip) {
		// Skips the voice while the previous one is still within its length: a 0.8 s clip started
		// at 10.0 blocks voices until 10.8.
		if (Time.time - lastVoiceStart < lastVoiceLength) {
			return;
		}
		lastVoiceLength = clip.length;
		lastVoiceStart = Time.time;
		playClip(clip);
	}
	
	void playClip(AudioClip clip) {
		playClip(clip, false);
	}
	
	void playClip(AudioClip clip, bool force) {
		// If the source is idle or force is set, the clip replaces the source's clip with a fresh
		// pitch. Otherwise it is layered as a one-shot at the current pitch.
		if (!audio.isPlaying || force) {
			audio.clip = clip;
			audio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
			audio.Play();
		}
		else {
			audio.PlayOneShot(clip);
		}
	}
}
