/*
 * Timed amulet costing 600 energy. It applies a multiplicative 2.0 buff to PickupExpMultiplier for
 * Duration (30) through AddTemporaryBuff.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Erudite : Amulet
	{
        /// <summary>
        /// The new modifier hides the inherited AmuletId, so Id reports this class's identifier.
        /// </summary>
        new public static string AmuletId = "AmuletErudite";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 30f; } }

        public override int RequiredEnergy { get { return 600; } }


        public override void UseAmulet()
		{
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.PickupExpMultiplier, new BuffFloat(BuffTypes.Multiplicative, 2.0f), Duration);
        }
	}
}
