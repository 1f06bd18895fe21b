/*
 * One-shot passive perk that equips a random amulet chosen by AmuletManager from the stage's
 * unlock settings and already spawned amulets.
 */
using System;

using Logic.Amulets;
using Lorrevia.Utils;

namespace Logic.Perks
{
	public class ArcaneSummon : Perk
	{
		public static readonly string PerkId = "PerkArcaneSummon";

		public override string Id { 
			get {
				return PerkId;
			}
		}

		public override PerkCategories PerkCategory {
			get {
				return PerkCategories.OneShot;
			}
		}

		public override bool IsPassive { 
			get {
				return true;
			}
		}

		public override void ApplyPerk (bool isLoading, int level)
		{
			var player = UnityEngine.GameObject.Find("Player");
			
			if (player == null)
			{
				return;
			}
			
			var playerLogic = player.GetComponent<PlayerLogicScript>();
			
			if (playerLogic == null)
			{
				return;
			}

			// When isLoading is set nothing is equipped, so only a fresh application rolls an
			// amulet.
			if (isLoading)
			{
				return;
			}

			// equip a random amulet
			var amulet = AmuletManager.GetRandomAmulet(UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedAmulets, GameMath.Random);
			
			// Equips through StageScript's PlayerLogic rather than the component found above,
			// passing the amulet's own RequiredEnergy.
			StageScript.Instance.PlayerLogic.EquipAmulet(amulet, amulet.RequiredEnergy, true);
		}
	}
}
