using UnityEngine;

namespace Logic.RoomModifier {
	/// <summary>
	/// When its enemy dies, sets off ExplosionPrefab where it stood, hurting for the DamageSource
	/// team.
	/// </summary>
	public class ExplodeOnDie : MonoBehaviour {
		public GameObject ExplosionPrefab;
		public Teams DamageSource = Teams.Enemy;

		void Awake() {
			GetComponent<EnemyBehaviour>().OnDie += enemy_OnDie;
		}

		void enemy_OnDie(EnemyBehaviour enemy, bool suicide) {
			if(ExplosionPrefab != null)
				StageScript.Instance.SpawnExplosion(ExplosionPrefab, enemy.transform.position + new Vector3(0, 0.05f, 0), DamageSource, null, 1f, EnemyStateEffects.None);
		}
	}
}
