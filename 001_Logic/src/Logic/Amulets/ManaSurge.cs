/*
 * Timed amulet costing 600 energy. For Duration (15) it applies a SetValue buff of 0 to the mana
 * usage factor of all four weapon categories: Free and Mana1 to Mana3.
 */
using Logic.Buffs;
using UnityEngine;
using Logic.Buffs;

namespace Logic.Amulets
{
	internal class ManaSurge : Amulet
	{
        /// <summary>
        /// The new modifier hides the inherited AmuletId.
        /// </summary>
        new public static string AmuletId = "AmuletManaSurge";
        public override string Id
        {
            get { return AmuletId; }
        }

        public override AmuletTypes AmuletType
        {
            get { return AmuletTypes.Timed; }
        }

        public override float Duration { get { return 15f; } }

        public override int RequiredEnergy { get { return 600; } }

        public override void UseAmulet()
		{
            // Each category gets its own buff and its own Duration, so a category left off this
            // list keeps its normal usage factor.
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Free), new BuffFloat(BuffTypes.SetValue, 0f), Duration);
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.SetValue, 0f), Duration);
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.SetValue, 0f), Duration);
            StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.SetValue, 0f), Duration);
        }
	}
}
