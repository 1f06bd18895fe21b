/*
 * Timed amulet costing 800 energy. It applies a multiplicative 2 buff to the player's DamageBoost
 * for Duration (10).
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Tiger : Amulet
	{
        new public static string AmuletId = "AmuletTiger";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 10f; } }

        public override int RequiredEnergy { get { return 800; } }

        public override void UseAmulet()
		{
            // DamageBoost is the same value the explosion amulets pass as their damage multiplier.
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.DamageBoost, new BuffFloat(BuffTypes.Multiplicative, 2), Duration);
        }
	}
}
