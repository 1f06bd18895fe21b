/*
 * One-shot passive perk that adds one to the player's PerkSelection count on the object named
 * Player, and does nothing when that object or its PlayerLogicScript is missing.
 */
using UnityEngine;

namespace Logic.Perks
{
	public class Bookworm : Perk {

		public static readonly string PerkId = "PerkBookworm";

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

			playerLogic.PerkSelection+=1;
		}
	}
}
