/*
 * Timed amulet costing 300 energy. It applies a multiplicative 1.5 buff to the player's MoveSpeed
 * for Duration (20) through AddTemporaryBuff.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Cheetah : Amulet
	{
        /// <summary>
        /// The new modifier hides the inherited AmuletId, and Id returns this class's value.
        /// </summary>
        new public static string AmuletId = "AmuletCheetah";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 20f; } }

        public override int RequiredEnergy { get { return 300; } }


        public override void UseAmulet()
		{
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.MoveSpeed, new BuffFloat(BuffTypes.Multiplicative, 1.5f), Duration);    
        }
	}
}
