/*
 * One-shot passive perk that attaches an instance of the Perks/Bunnyhopper prefab to the player,
 * aligned with the player's origin and rotation.
 */
using System;

namespace Logic.Perks
{
	public class Bunnyhopper : Perk
	{
		public static readonly string PerkId = "PerkBunnyhopper";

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

			// No existing child is looked up here, so every call instantiates and attaches another
			// copy.
			var perk = UnityEngine.Resources.Load<UnityEngine.GameObject>("Perks/Bunnyhopper");
			var perkInstance = UnityEngine.Object.Instantiate(perk) as UnityEngine.GameObject;

			perkInstance.transform.parent = playerLogic.transform;
			perkInstance.transform.localPosition = UnityEngine.Vector3.zero;
			perkInstance.transform.localRotation = UnityEngine.Quaternion.identity;
			// Renamed from Unity's Clone-suffixed default to plain Bunnyhopper.
			perkInstance.name = "Bunnyhopper";
		}
	}
}
