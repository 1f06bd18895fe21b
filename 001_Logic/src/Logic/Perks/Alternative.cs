/*
 * One-shot passive perk that passes 0.8 to MulValue on the player's alternate-fire mana usage,
 * found through the object named Player; a missing object or PlayerLogicScript makes it a no-op.
 */
namespace Logic.Perks
{
	public class Alternative : Perk
	{
		public static readonly string PerkId = "PerkAlternative";

		public override string Id { 
			get 
			{
				return PerkId;
			}
		}

		public override PerkCategories PerkCategory { 
			get 
			{
				return PerkCategories.OneShot;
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

			playerLogic.AlternateFireManaUsage.MulValue(0.8f);
		}
	}
}
