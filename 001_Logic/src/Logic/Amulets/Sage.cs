/*
 * Timed amulet costing 600 energy. It refills half of the Mana1 pool at once and applies a
 * multiplicative 2 buff to the Mana1 fire-rate factor for Duration (7.5).
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Sage : Amulet
	{
        new public static string AmuletId = "AmuletSage";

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
            StageScript.Instance.PlayerLogic.Mana1.Value += StageScript.Instance.PlayerLogic.Mana1.MaxValue / 2;

            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 2f), Duration);
        }
	}
}
