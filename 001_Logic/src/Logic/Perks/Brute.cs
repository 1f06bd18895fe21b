/*
 * One-shot passive perk that multiplies the player's ExperienceDropRate by 0.75, so a rate of 1.0
 * becomes 0.75; a missing Player object or PlayerLogicScript leaves it unchanged.
 */
namespace Logic.Perks
{
	public class Brute : Perk
	{
		public override string Id { 
			get {
				return "PerkBrute";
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
			
			playerLogic.ExperienceDropRate *= 0.75f;
		}
	}
}
