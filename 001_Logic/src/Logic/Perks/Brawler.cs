/*
 * One-shot passive perk that passes 2 to MulValue on the enemy drop amount factor and multiplies
 * the player's RoomThreatFactor by 1.5, so 1.0 becomes 1.5; nothing happens without a Player
 * holding a PlayerLogicScript.
 */
namespace Logic.Perks
{
	public class Brawler : Perk
	{
		public static readonly string PerkId = "PerkBrawler";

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

			playerLogic.EnemyDropAmountFactor.MulValue(2f);
			playerLogic.RoomThreatFactor *= 1.5f;
		}
	}
}
