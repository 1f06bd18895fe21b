/*
 * Passive perk that passes 0.9 to MulValue on the Mana3 mana usage factor of the object named
 * Player, returning early if that object or its PlayerLogicScript is missing; isLoading and level
 * are not consulted.
 */
namespace Logic.Perks
{
	public class AlchemyProficiency : Perk
	{
		public static readonly string PerkId = "PerkAlchemyProficiency";

		public override string Id { 
			get 
			{
				return PerkId;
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

			playerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(0.9f);
		}
	}
}
