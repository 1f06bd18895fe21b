/*
 * Instant amulet costing 350 energy. It loads the LightningRay explosion prefab from Resources and
 * spawns it at each enemy with an EnemyBehaviour. The explosions belong to the player team, use
 * the player's DamageBoost as their multiplier and carry no state effect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic.Amulets
{
    internal class LightningRay : Amulet
    {
        new public static string AmuletId = "AmuletLightningRay";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override int RequiredEnergy { get { return 350; } }

        public override void UseAmulet()
        {
            List<GameObject> enemies = StageScript.Instance.EnemiesAlive;
            if (enemies == null) return;

            // The loop runs over a copy, so if an explosion changes EnemiesAlive, the foreach
            // enumerator is not invalidated.
            enemies = new List<GameObject>(enemies);

            // The prefab is loaded once per use, before the loop.
            GameObject lightningPrefab = Resources.Load<GameObject>("Projectiles/Amulets/LightningRay");

            foreach (GameObject obj in enemies)
            {
                EnemyBehaviour enemy = obj.GetComponent<EnemyBehaviour>();

                if (enemy == null) continue;

                Vector3 position = enemy.transform.position;
                Vector3 spawnPosition = position + new Vector3(0f, 5f, 0f);
                Quaternion rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);

                StageScript.Instance.SpawnExplosion(lightningPrefab, position, Teams.Player, null, StageScript.Instance.PlayerLogic.DamageBoost, EnemyStateEffects.None);
            }
        }

    }
}
