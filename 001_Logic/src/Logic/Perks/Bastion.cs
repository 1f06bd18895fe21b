/*
 * Accumulative passive perk that keeps a single Bastion child under the player and sets the
 * fire-rate factor of its IncreaseFireRateWhenStationary component from the perk level.
 */
using System;

namespace Logic.Perks
{
	public class Bastion : Perk
	{
		public static readonly string PerkId = "PerkBastion";

		public override string Id { 
			get {
				return PerkId;
			}
		}

		public override PerkCategories PerkCategory {
			get {
				return PerkCategories.Accumulative;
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

			// there is already a bastion perk, upgrade it
			var bastion = playerLogic.transform.FindChild("Bastion");

			// The prefab is created only once; renaming it to Bastion drops Unity's Clone suffix
			// so the FindChild lookup finds it on later calls.
			if (bastion == null)
			{
				var perk = UnityEngine.Resources.Load<UnityEngine.GameObject>("Perks/Bastion");
				var perkInstance = UnityEngine.Object.Instantiate(perk) as UnityEngine.GameObject;
				
				perkInstance.transform.parent = playerLogic.transform;
				perkInstance.transform.localPosition = UnityEngine.Vector3.zero;
				perkInstance.transform.localRotation = UnityEngine.Quaternion.identity;
				perkInstance.name = "Bastion";
				bastion = perkInstance.transform;
			}
			
			var increaseFireRate = bastion.GetComponent<IncreaseFireRateWhenStationary>();

			// Assigned, not added, so the factor depends on level alone: level 2 gives 1 + 0.5 =
			// 1.5.
			increaseFireRate.Factor = 1f + 0.25f * level;
		}
	}
}
