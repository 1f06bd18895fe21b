/*
 * Instant amulet costing 400 energy. It refills each of the player's three mana pools by a quarter
 * of that pool's own maximum.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;

namespace Logic.Amulets
{
	internal class Energy : Amulet
	{
        new public static string AmuletId = "AmuletEnergy";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Instant; }
        }

        public override int RequiredEnergy { get { return 400; } }
        
        public override void UseAmulet()
		{
			// Each pool gains its own MaxValue / 4, for example 25 for a maximum of 100. Value is
			// simply incremented here.
			StageScript.Instance.PlayerLogic.Mana1.Value += StageScript.Instance.PlayerLogic.Mana1.MaxValue / 4;
            StageScript.Instance.PlayerLogic.Mana2.Value += StageScript.Instance.PlayerLogic.Mana2.MaxValue / 4;
            StageScript.Instance.PlayerLogic.Mana3.Value += StageScript.Instance.PlayerLogic.Mana3.MaxValue / 4;
        }
    }
}
