/*
 * One-shot passive perk that passes 0.9 to MulValue on the enemy drop rate and drop amount factors
 * and adds 10 to the pickup attract distance, doing nothing without a Player object holding a
 * PlayerLogicScript.
 */
namespace Logic.Perks
{
	public class Avarice : Perk
	{
		public override string Id { 
			get {
				return "PerkAvarice";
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

			playerLogic.EnemyDropRateFactor.MulValue(0.9f);
			playerLogic.EnemyDropAmountFactor.MulValue(0.9f);
			playerLogic.PickupAttrackDistance.IncValue(10f);
		}
	}
}
