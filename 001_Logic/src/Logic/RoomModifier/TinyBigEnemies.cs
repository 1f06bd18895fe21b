/*
 * Makes each spawned enemy either big or small. When Next(4) yields 0 it grows to 1.25 scale and
 * health with 0.85 speed; otherwise it gets the same 0.6 scale, 1.15 speed and 0.7 health as
 * SmallEnemies.
 */
using Logic.Buffs;
using System;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class TinyBigEnemies : RoomModifier {

		public TinyBigEnemies(){}

		public override string Id { get { return "ModifierTinyBigEnemies";} }

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override float EnemyThreatModifier {
			get {
				return 1f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			// Every other result of Next(4) takes the small branch.
			if(GameMath.Random.Next(4) == 0) {
				enemy.Scale *= 1.25f;
				enemy.HealthMultiplier *= 1.25f;
				enemy.SpeedMultiplier.MulValue(0.85f);
			} else {
				enemy.Scale *= 0.6f;
				enemy.SpeedMultiplier.MulValue(1.15f);
				enemy.HealthMultiplier *= 0.7f;
			}
		}
	}
}
