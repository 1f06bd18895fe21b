/*
 * Timed amulet costing 500 energy. For Duration (20) it adds 0.5 to the mana regeneration
 * multiplier of Mana1, Mana2 and Mana3, and 1.5 to HealthRegeneration, each through its own
 * additive temporary buff.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;


namespace Logic.Amulets
{
	internal class Regeneration : Amulet
	{
        new public static string AmuletId = "AmuletRegeneration";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 20f; } }

        public override int RequiredEnergy { get { return 500; } }

        public override void UseAmulet()
		{
            // Only the three mana pools are buffed; the Free category gets no regeneration buff.
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Additive, 0.5f), Duration);
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Additive, 0.5f), Duration);
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Additive, 0.5f), Duration);

            // Health regeneration gets a separate, larger additive amount of 1.5.
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.HealthRegeneration, new BuffFloat(BuffTypes.Additive, 1.5f), Duration);
        }
	}
}
