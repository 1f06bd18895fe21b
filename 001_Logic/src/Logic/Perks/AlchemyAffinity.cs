/*
 * Passive perk that raises the Mana3 damage boost and lowers the Mana1 and Mana2 boosts of the
 * object named Player, doing nothing if that object or its PlayerLogicScript is missing.
 */
namespace Logic.Perks
{
	public class AlchemyAffinity : Perk
	{
		public static readonly string PerkId = "PerkAlchemyAffinity";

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

			// Each call passes these three factors to MulValue again, whatever isLoading or level
			// hold.
			playerLogic.CategoryDamageBoost(WeaponCategories.Mana3).MulValue(1.15f);
			playerLogic.CategoryDamageBoost(WeaponCategories.Mana1).MulValue(.9f);
			playerLogic.CategoryDamageBoost(WeaponCategories.Mana2).MulValue(.9f);
		}
	}
}
