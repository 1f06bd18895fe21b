/*
 * Accumulative passive perk that adds 0.04 to the player's LifeDrainFactor on each call, so five
 * calls add 0.2; an absent Player object or PlayerLogicScript makes it a no-op.
 */
namespace Logic.Perks
{
	public class Bloodlust : Perk
	{
		public static readonly string PerkId = "PerkBloodlust";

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

			playerLogic.LifeDrainFactor += 0.04f;
		}
	}
}
