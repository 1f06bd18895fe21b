/*
 * Grows a ring outward from zero at ExpansionSpeed until it reaches MaximumRadius, then destroys
 * its object. While growing, it hurts enemies, the player or both, depending on the attacker's
 * team. A target is hit when its flat distance falls in a thin band just inside the ring's edge
 * and its height is within a window. Init sets the attacker, team, damage source, multiplier and
 * effect, and it shakes the camera when the player is near. Each target is hurt at most once per
 * shockwave.
 */
using UnityEngine;
using System.Collections.Generic;
using Lorrevia.Utils;
using Config;

public class ShockwaveScript : MonoBehaviour {
	
	private float startTime;
	[Range(0.1f, 50f)]
	public float MaximumRadius = 10f;
	public float ExpansionSpeed = 2f;
	public float DamageArea = 0.5f;
	public float ShockwaveHeight = 0.5f;
	public int Damage = 5;
	public float Impulse = 1f;
	public bool AimToPlayer;
	/// <summary>
	/// Start replaces any value set in the inspector with the configured sound volume.
	/// </summary>
	public float globalVolume;
	private float currentRadius;
	private Teams SourceDamage = Teams.None;
	/// <summary>
	/// Holds every target already hurt, so the moving band cannot hit the same target on later
	/// frames.
	/// </summary>
	private List<GameObject> hurtTargets = new List<GameObject>();
	private IDamageSource damageSource;
	private EnemyStateEffects stateEffect;
	private float damageMultiplier = 1.0f;
	private GameObject attacker;
	private List<GameObject> tempList = new List<GameObject>();
	private AudioSource audioSource;


	void Awake() {
		audioSource = GetComponentInChildren<AudioSource>();
	}

	void Start() {
		startTime = Time.time;
		currentRadius = 0f;
		globalVolume = Config.GameConfig.SoundVolume;
	}
		
	public void Init(GameObject attacker, Teams attackerTeam, IDamageSource damageSource, float damageMultiplier, EnemyStateEffects stateEffect) {
		this.attacker = attacker;
		hurtTargets.Clear();
		SourceDamage = attackerTeam;
		this.damageSource = damageSource;
		this.damageMultiplier = damageMultiplier;
		this.stateEffect = stateEffect;

		// The tremble only happens within half the maximum radius, and it is stronger the closer
		// the player is: with MaximumRadius 10 and the player 3 away, the strength is 5 − 3 = 2,
		// sent together with the maximum of 5.
		float maxCameraTrembleDistance = MaximumRadius * 0.5f;
		Vector3 differenceBetweenShockwaveAndPlayer = transform.position - StageScript.Instance.Player.transform.position;
		if(differenceBetweenShockwaveAndPlayer.magnitude < maxCameraTrembleDistance) {
			float tremblerDistance = maxCameraTrembleDistance - differenceBetweenShockwaveAndPlayer.magnitude;
			StageScript.Instance.Player.SendMessageUpwards("Tremble", new KeyValuePair<float, float>(tremblerDistance, maxCameraTrembleDistance),SendMessageOptions.DontRequireReceiver);
		}
	}

	void Update() {
		currentRadius += Time.deltaTime * ExpansionSpeed;

		// Destroy is deferred to the end of the frame, so the damage checks below still run on
		// this last frame.
		if(currentRadius >= MaximumRadius) {
			Destroy(gameObject);
		} else {
			// Scales x and z to the diameter, leaving y at 1.
			transform.localScale = new Vector3(2*currentRadius, 1, 2*currentRadius);
			if(audioSource != null) {
				// Volume stays full until 90% of the maximum radius, then fades linearly: at 95%
				// it is (0.95 − 0.9) × 10 = 0.5 off, so half volume.
				float percentageOfAudio = 1 - Mathf.Clamp01((currentRadius / MaximumRadius - 0.9f)*10);
				audioSource.volume = percentageOfAudio * globalVolume;
			}
		}

		// Teams.None hits every enemy alive and the player; a team hits only the other side.
		if(SourceDamage != Teams.Enemy) {
			var enemys = StageScript.Instance.EnemiesAlive;
			if(enemys != null) {
				// Loops over a copy, so the Hurt handlers do not run while the stage's own
				// collection is being enumerated.
				tempList.AddRange(enemys);
				
				foreach(GameObject enemy in tempList) {
					Vector3 enemyFlatPosition = enemy.transform.position - transform.position;
					enemyFlatPosition.y = 0;
					if(!hurtTargets.Contains(enemy)) {
						float distance = enemyFlatPosition.magnitude;
						// With radius 4 and DamageArea 0.5, only targets between 3.5 and 4 away
						// are hit.
						if(GameMath.Between(currentRadius - DamageArea, currentRadius, distance)) {
							float targetHeight = (enemy.transform.position.y - transform.position.y);
							// With the default height 0.5, the window runs from 2.3 below to 0.5
							// above the shockwave.
							if(GameMath.Between(-ShockwaveHeight-1.8f, ShockwaveHeight, targetHeight)) {
								// Knockback points straight outward from the centre, and the
								// damage is scaled by the multiplier.
								enemy.SendMessageUpwards("Hurt", new DamageStruct(SourceDamage, Damage * damageMultiplier, new Vector3(enemyFlatPosition.x, 0, enemyFlatPosition.z).normalized, enemy.transform.position, Impulse, damageSource, stateEffect), SendMessageOptions.DontRequireReceiver);
								hurtTargets.Add(enemy);
							}
						}
					}
				}
				tempList.Clear();
			}
		}
		if(SourceDamage != Teams.Player) {
			GameObject player = StageScript.Instance.Player;
			
			if(player != null) {
				Vector3 playerFlatPosition = player.transform.position - transform.position;
				playerFlatPosition.y = 0;
				if(AimToPlayer) {
					// Turns the ring to face the player on the horizontal plane.
					transform.rotation = Quaternion.LookRotation(playerFlatPosition);
				}
				if(!hurtTargets.Contains(player)) {
					float distance = playerFlatPosition.magnitude;
					if(GameMath.Between(currentRadius - DamageArea, currentRadius, distance)) {
						float targetHeight = (player.transform.position.y - transform.position.y);
						if(GameMath.Between(-ShockwaveHeight-1.8f, ShockwaveHeight, targetHeight)) {
							player.SendMessageUpwards("Hurt", new DamageStruct(SourceDamage, Damage * damageMultiplier, new Vector3(playerFlatPosition.x, 0, playerFlatPosition.z).normalized, player.transform.position, Impulse, damageSource, stateEffect), SendMessageOptions.DontRequireReceiver);
							hurtTargets.Add(player);
						}
					}
				}
			}
		}
	}
}
