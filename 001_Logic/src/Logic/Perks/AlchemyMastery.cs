/*
 * Passive perk that adds 0.1 to the Mana3 fire rate factor of the object named Player, returning
 * without effect when that object or its PlayerLogicScript cannot be found.
 */
namespace Logic.Perks
{
	public class AlchemyMastery : Perk
	{
		public static readonly string PerkId = "PerkAlchemyMastery";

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

			// Applied again on every call, whatever level is passed.
			playerLogic.IncFireRateFactor(WeaponCategories.Mana3, 0.1f);
		}
	}
}
