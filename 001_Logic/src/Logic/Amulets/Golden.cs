/*
 * Timed amulet costing 600 energy. It refills half of the Mana3 pool at once and applies a
 * multiplicative 2 buff to the Mana3 fire-rate factor for Duration (7.5).
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Golden : Amulet
	{
        new public static string AmuletId = "AmuletGolden";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 7.5f; } }

        public override int RequiredEnergy { get { return 600; } }

        

        public override void UseAmulet()
		{
            // Half of MaxValue is added, for example 50 for a maximum of 100.
            StageScript.Instance.PlayerLogic.Mana3.Value += StageScript.Instance.PlayerLogic.Mana3.MaxValue / 2;

            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 2f), Duration);
        }
	}
}
