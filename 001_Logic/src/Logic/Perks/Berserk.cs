/*
 * Accumulative passive perk that keeps one Berserk child under the player and sets its
 * IncreaseDamageWhenLowHealth amount from the perk level.
 */
using System;

namespace Logic.Perks
{
	public class Berserk : Perk
	{
		public static readonly string PerkId = "PerkBerserk";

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

			// there is already a berserk perk, upgrade it
			var berserk = playerLogic.transform.FindChild("Berserk");

			// Created from the Perks/Berserk prefab only when missing, and renamed so FindChild
			// matches it next time instead of the Clone-suffixed default name.
			if (berserk == null)
			{
				var perk = UnityEngine.Resources.Load<UnityEngine.GameObject>("Perks/Berserk");
				var perkInstance = UnityEngine.Object.Instantiate(perk) as UnityEngine.GameObject;
				
				perkInstance.transform.parent = playerLogic.transform;
				perkInstance.transform.localPosition = UnityEngine.Vector3.zero;
				perkInstance.transform.localRotation = UnityEngine.Quaternion.identity;
				perkInstance.name = "Berserk";
				berserk = perkInstance.transform;
			}

			var increaseDamage = berserk.GetComponent<IncreaseDamageWhenLowHealth>();

			// Overwritten on each call rather than summed, so level 3 yields 0.75 however many
			// times the perk was applied before.
			increaseDamage.Amount = 0.25f * level;
		}
	}
}
