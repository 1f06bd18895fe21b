/*
 * Instant amulet costing 300 energy. It loads the AmuletShockwave prefab from Resources, spawns it
 * at the player's feet and initialises its ShockwaveScript with the player as attacker on the
 * player team.
 */
using System;
using UnityEngine;

namespace Logic.Amulets
{
	internal class Shockwave : Amulet
	{
        new public static string AmuletId = "AmuletShockwave";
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
            GameObject shockwavePrefab = Resources.Load<GameObject>("Projectiles/Amulets/AmuletShockwave");

            // The shockwave is spawned 0.05 above the player's position, with no rotation.
            GameObject shockwaveObj = UnityEngine.Object.Instantiate(shockwavePrefab, StageScript.Instance.PlayerLogic.transform.position + new Vector3(0, 0.05f, 0), Quaternion.identity) as GameObject;

            ShockwaveScript shockwave = shockwaveObj.GetComponent<ShockwaveScript>();
            // No damage source is passed. DamageBoost serves as the multiplier, and no state
            // effect is applied.
            shockwave.Init(StageScript.Instance.PlayerLogic.gameObject, Teams.Player, null, StageScript.Instance.PlayerLogic.DamageBoost, EnemyStateEffects.None);
        }
    }
}
