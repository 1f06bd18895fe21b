/*
 * Gives each normally spawned enemy a division behaviour that yields one more enemy with its own
 * Id, and raises per-enemy threat to 1.4.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.RoomModifier {
	public class Necromancy : RoomModifier {

		public Necromancy(){}
		
		public override string Id { get { return "ModifierNecromancy";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}

		public override float EnemyThreatModifier {
			get {
				return 1.4f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Enemies flagged as extra get no division, so they are not copied again.
			if(!isExtraEnemy) {
				// A new record is built per enemy because its EnemyId follows the spawned enemy,
				// unlike SpawnCarrots which shares one.
				var temp = new SimpleEnemyDivision();
				temp.Count = 1;
				temp.EnemyId = enemy.Id;
				var simpleDiv = enemy.gameObject.AddComponent<EnemySimpleDivisonBehaviour>();
				simpleDiv.GameObjectEnemies.Add(temp);
			}
		}
	}
}
