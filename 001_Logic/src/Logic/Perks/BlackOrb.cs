/*
 * One-shot passive perk that costs half the player's current health and adds 0.1 to the fire rate
 * factor of the Free, Mana1, Mana2 and Mana3 categories.
 */
namespace Logic.Perks
{
	public class BlackOrb : Perk
	{
		public override string Id { 
			get {
				return "PerkBlackOrb";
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
			
			// Removes half of current, not maximum, health: 80 becomes 40, and 30 becomes 15.
			playerLogic.Health.Value -= playerLogic.Health.Value / 2f;
			playerLogic.IncFireRateFactor(WeaponCategories.Free, 0.1f);
			playerLogic.IncFireRateFactor(WeaponCategories.Mana1, 0.1f);
			playerLogic.IncFireRateFactor(WeaponCategories.Mana2, 0.1f);
			playerLogic.IncFireRateFactor(WeaponCategories.Mana3, 0.1f);
		}
	}
}
