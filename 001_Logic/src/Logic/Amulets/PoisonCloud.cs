/*
 * Instant amulet costing 200 energy. It loads the PoisonCloud explosion prefab from Resources and
 * spawns it at the player's position.
 */
using UnityEngine;

namespace Logic.Amulets
{
	internal class PoisonCloud : Amulet
	{
        new public static string AmuletId = "AmuletPoisonCloud";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override int RequiredEnergy { get { return 200; } }

        public override void UseAmulet()
        {
            GameObject poisonCloudPrefab = Resources.Load<GameObject>("Projectiles/Amulets/PoisonCloud");

            // The cloud belongs to the player team and uses DamageBoost as its multiplier. The
            // Poison state is passed directly, with no chance roll.
            StageScript.Instance.SpawnExplosion(poisonCloudPrefab, StageScript.Instance.PlayerLogic.transform.position, Teams.Player, null, StageScript.Instance.PlayerLogic.DamageBoost, EnemyStateEffects.Poison);
        }
    }
}
