/*
 * Passive perk that adds 25 to the Mana3 maximum through IncMaxMana on the object named Player;
 * without that object or its PlayerLogicScript the call has no effect.
 */
namespace Logic.Perks
{
	public class AlchemyPouch : Perk
	{
		public override string Id { 
			get 
			{
				return "PerkAlchemyPouch";
			}
		}

		public override PerkCategories PerkCategory { 
			get 
			{
				return PerkCategories.Accumulative;
			}
		}

		public override bool IsPassive { 
			get { 
				return true;
			}
		}

		public override void ApplyPerk(bool isLoading, int level)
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

			playerLogic.IncMaxMana(WeaponCategories.Mana3, 25);
		}
	}
}
