/*
 * Instant amulet costing 500 energy. It applies the Freeze state to each object in EnemiesAlive
 * that has an EnemyBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Logic.Amulets
{
	internal class Freeze : Amulet
	{

        new public static string AmuletId = "AmuletFreeze";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override float Duration { get { return 10f; } }

        public override int RequiredEnergy { get { return 500; } }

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

                // ApplyState receives the fixed length 4 and a null second argument. Duration is
                // not read here.
                enemy.ApplyState(EnemyStateEffects.Freeze, null, 4f);
            }
        }
    }
}
