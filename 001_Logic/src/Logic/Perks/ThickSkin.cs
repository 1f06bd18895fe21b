/*
 * Adds 0.1 to the player's ArmorEffectiveness through IncValue on each application. It returns
 * without change if the "Player" object or its PlayerLogicScript cannot be found.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
	public class ThickSkin : Perk
	{
		public override string Id
		{
			get{ return "PerkThickSkin"; }
		}
        public override PerkCategories PerkCategory { get { return PerkCategories.Accumulative; } }
		public override bool IsPassive
		{
			get{ return true; }
		}

		public override void ApplyPerk (bool isLoading, int level)
		{
            GameObject player = GameObject.Find("Player");
            if (player == null)
            {
                return;
            }
            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
            {
                return;
            }
			// The step is fixed per call; neither level nor isLoading changes it.
			playerLogic.ArmorEffectiveness.IncValue(0.1f);
		}
	}
}
