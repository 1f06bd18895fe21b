/*
 * Gives each normally spawned melee enemy a division behaviour that yields one Carrot enemy.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class SpawnCarrots : RoomModifier {

		/// <summary>
		/// Built once in Start and shared by every enemy's division list, so any change to it
		/// affects all of them.
		/// </summary>
		private SimpleEnemyDivision sed;

		public SpawnCarrots(){}
		
		public override string Id { get { return "ModifierSpawnCarrots"; } }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			sed = new SimpleEnemyDivision();
			sed.Count = 1;
			sed.EnemyId = "Carrot";

			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Extra enemies and enemies outside the Melee category are skipped.
			if(!isExtraEnemy && enemy.EnemyCategory == EnemyCategories.Melee) {
				var simpleDiv = enemy.gameObject.AddComponent<EnemySimpleDivisonBehaviour>();
				simpleDiv.GameObjectEnemies.Add(sed);
			}
		}
	}
}
