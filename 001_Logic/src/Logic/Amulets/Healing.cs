/*
 * Instant amulet costing 500 energy. It adds a fifth of the player's maximum health to the current
 * value, for example 20 for a maximum of 100.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Healing : Amulet
	{
        new public static string AmuletId = "AmuletHealing";

        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override int RequiredEnergy { get { return 500; } }


        public override void UseAmulet()
		{
            StageScript.Instance.PlayerLogic.Health.Value += StageScript.Instance.PlayerLogic.Health.MaxValue / 5;
        }
	}
}
