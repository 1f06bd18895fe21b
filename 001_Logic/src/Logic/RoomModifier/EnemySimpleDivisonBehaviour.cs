using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	/// <summary>
	/// When its enemy is killed, spawns the listed enemies around it as extra enemies of the
	/// current fight. EnemyBehaviour calls Divide before raising OnDie, so the fight counts them
	/// before it checks whether it is over.
	/// </summary>
	public class EnemySimpleDivisonBehaviour : MonoBehaviour {
		private const float SpawnRadius = 1.5f;

		public List<SimpleEnemyDivision> GameObjectEnemies = new List<SimpleEnemyDivision>();

		public void Divide() {
			EnemyBehaviour parent = GetComponent<EnemyBehaviour>();
			foreach(var division in GameObjectEnemies) {
				EnemyDefinition definition = EnemyDefinitionManager.GetEnemy(division.EnemyId);
				if(definition == null) {
					Debug.LogWarning("Unknown enemy to divide into: " + division.EnemyId);
					continue;
				}
				GameObject prefab = AssetCache.Load<GameObject>(definition.ResourcePath);
				for(int i = 0; i < division.Count; i++) {
					Vector2 offset = GameMath.RandomPointInCircle() * SpawnRadius;
					Vector3 position = transform.position + new Vector3(offset.x, 0.02f, offset.y);
					GameObject obj = Instantiate(prefab, position, transform.rotation) as GameObject;

					EnemyBehaviour enemy = obj.GetComponent<EnemyBehaviour>();
					enemy.SetIsSpawn(parent.Id);
					StageScript.Instance.EnemySpawned(enemy);
					StageScript.Instance.AddExtraEnemyToWave(obj);
				}
			}
		}
	}
}
