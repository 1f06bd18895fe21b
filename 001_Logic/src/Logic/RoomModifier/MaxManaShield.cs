/*
 * Sets the player's mana shield factor to exactly 1.0 for the wave and, to balance it, scales the
 * damage of every spawned enemy up by half.
 */
using Logic.Buffs;
using UnityEngine;
namespace Logic.RoomModifier {
	public class MaxManaShield : RoomModifier {

		public MaxManaShield(){}
		
		public override string Id { get { return "ModifierMaxManaShield";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaShieldFactor, new BuffFloat(BuffTypes.SetValue, 1.0f));
			fightScript.OnEnemySpawned += OnEnemySpawned;
		}

		/// <summary>
		/// Runs for extra enemies too, and multiplies rather than sets, so a multiplier already at
		/// 0.5 ends at 0.75.
		/// </summary>
		private void OnEnemySpawned(EnemyBehaviour enemy, bool isExtraEnemy) {
			enemy.DamageMultiplier *= 1.5f;
		}
	}
}
