/*
 * Active, reusable perk that rotates the fill fractions of the three mana pools among each other,
 * then raises every pool's maximum by 20.
 */
using System;

using Lorrevia.Utils;

namespace Logic.Perks
{
	public class Amnesia : Perk
	{
		public override string Id { 
			get {
				return "PerkAmnesia";
			}
		}

		public override PerkCategories PerkCategory { 
			get {
				return PerkCategories.Reusable;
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

			// All three fractions are read before any write, since each assignment below changes a
			// pool's progress.
			var fraction1 = playerLogic.Mana1.Progress;
			var fraction2 = playerLogic.Mana2.Progress;
			var fraction3 = playerLogic.Mana3.Progress;
			
			// change the order but keep the fractions
			if (GameMath.Random.NextBool())
			{
				// Either branch is a cyclic shift, so no pool keeps its own fraction; fractions
				// 0.5, 0.25, 1.0 with maxima of 100 give 25, 100, 50 here, with the int cast
				// truncating.
				playerLogic.Mana1.Value = (int)(playerLogic.Mana1.MaxValue * fraction2);
				playerLogic.Mana2.Value = (int)(playerLogic.Mana2.MaxValue * fraction3);
				playerLogic.Mana3.Value = (int)(playerLogic.Mana3.MaxValue * fraction1);
			}
			else
			{
				playerLogic.Mana1.Value = (int)(playerLogic.Mana1.MaxValue * fraction3);
				playerLogic.Mana2.Value = (int)(playerLogic.Mana2.MaxValue * fraction1);
				playerLogic.Mana3.Value = (int)(playerLogic.Mana3.MaxValue * fraction2);
			}

			// increase max amount of mana after
			playerLogic.Mana1.MaxValue += 20;
			playerLogic.Mana2.MaxValue += 20;
			playerLogic.Mana3.MaxValue += 20;
		}
	}
}
