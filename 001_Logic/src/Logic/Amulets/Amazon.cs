/*
 * A timed amulet costing 600 energy. Using it adds half of the player's Mana2 maximum to its
 * current value and doubles the Mana2 fire-rate factor for 7.5 seconds.
 */
using Logic.Buffs;
using Lorrevia;
using Lorrevia.Game;
using UnityEngine;

namespace Logic.Amulets
{
	internal class Amazon : Amulet
	{
		public Amazon()
		{
		}

		/// <summary>
		/// The key matched by AmuletManager.GetAmulet and by unlock checks.
		/// </summary>
		public static string AmuletId = "AmuletAmazon";

		public override string Id
		{
			get
			{
				return Amazon.AmuletId;
			}
		}

		public override AmuletTypes AmuletType
		{
			get
			{
				return AmuletTypes.Timed;
			}
		}

		public override float Duration
		{
			get
			{
				return 7.5f;
			}
		}

		public override int RequiredEnergy
		{
			get
			{
				return 600;
			}
		}

		public override void UseAmulet()
		{
			StageScript.Instance.PlayerLogic.Mana2.Value += StageScript.Instance.PlayerLogic.Mana2.MaxValue / 2;
			StageScript.Instance.PlayerLogic.AddTemporaryBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 2f), this.Duration);
		}
	}
}
