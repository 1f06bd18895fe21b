/*
 * Active one-shot perk that converts half the player's current health into maximum health.
 */
namespace Logic.Perks
{
	public class BloodRites : Perk
	{
		public override string Id { 
			get {
				return "PerkBloodRites";
			}
		}
		
		public override PerkCategories PerkCategory { 
			get {
				return PerkCategories.OneShot;
			}
		}
		
		public override bool IsPassive { 
			get {
				return false;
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

			float before = playerLogic.Health.Value;
			playerLogic.Health.Value -= playerLogic.Health.Value / 2f;
			// Measured after the assignment, so the maximum grows by what was actually taken:
			// health 80 drops to 40 and the maximum rises by 40, with any fraction rounded by
			// RoundToInt.
			float diff = before - playerLogic.Health.Value;
			playerLogic.Health.MaxValue += UnityEngine.Mathf.RoundToInt(diff);
		}
	}
}
