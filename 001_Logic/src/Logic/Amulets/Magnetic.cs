/*
 * Timed amulet costing 300 energy. It applies an additive buff of 400 to PickupAttrackDistance for
 * Duration (3).
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Magnetic : Amulet
	{
        /// <summary>
        /// The new modifier hides the inherited AmuletId, and Id returns this class's value.
        /// </summary>
        new public static string AmuletId = "AmuletMagnetic";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 3f; } }

        public override int RequiredEnergy { get { return 300; } }

        public override void UseAmulet()
		{
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.PickupAttrackDistance, new BuffFloat(BuffTypes.Additive, 400f), Duration);            	
        }
	}
}
