/*
 * Timed amulet costing 1000 energy, the most of these amulets. It makes the player invulnerable
 * for Duration (10) through SetTemporalInvulnerability.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Protection : Amulet
	{
        /// <summary>
        /// The new modifier hides the inherited AmuletId.
        /// </summary>
        new public static string AmuletId = "AmuletProtection";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 10f; } }

        public override int RequiredEnergy { get { return 1000; } }

        public override void UseAmulet()
		{
            StageScript.Instance.PlayerLogic.SetTemporalInvulnerability(Duration);
        }
	}
}
