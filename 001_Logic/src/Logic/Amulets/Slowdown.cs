/*
 * Instant amulet costing 300 energy. It applies the Slowdown state to each object in EnemiesAlive
 * that has an EnemyBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic.Amulets
{
	internal class Slowdown : Amulet
	{
        new public static string AmuletId = "AmuletSlowdown";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override int RequiredEnergy { get { return 300; } }

        public override void UseAmulet()
        {
            List<GameObject> enemies = StageScript.Instance.EnemiesAlive;

            // A null list ends the use at once. Inside the loop, objects without an EnemyBehaviour
            // are skipped.
            if (enemies == null) return;

            foreach (GameObject obj in enemies)
            {
                EnemyBehaviour enemy = obj.GetComponent<EnemyBehaviour>();

                if (enemy == null) continue;

                // The state is applied with the fixed length 4 and a null second argument.
                enemy.ApplyState(EnemyStateEffects.Slowdown, null, 4f);
            }
        }

    }
}
