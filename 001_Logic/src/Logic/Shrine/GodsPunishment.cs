/*
 * Removes one randomly chosen mana weapon the player holds. ApplyEffect gathers the held Mana1 to
 * Mana3 categories and picks one of them. IsAvailable uses the same three checks, so the effect is
 * offered only when at least one such weapon exists.
 */
using System.Collections.Generic;
using Lorrevia.Utils;

namespace Logic.Shrine {
	class GodsPunishment : ShrineEffect {

		public static readonly string EffectId = "ShrineGodsPunishment";

		public override string Id
		{
			get
			{
				return GodsPunishment.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Bad;
			}
		}


		public override bool IsPassive
		{
			get
			{
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			List<WeaponCategories> removableWeapons = new List<WeaponCategories>();
			WeaponCategories[] manaCategories = new WeaponCategories[]
			{
				WeaponCategories.Mana1,
				WeaponCategories.Mana2,
				WeaponCategories.Mana3
			};
			for (int i = 0; i < manaCategories.Length; i++)
			{
				WeaponCategories category = manaCategories[i];
				if (StageScript.Instance.PlayerMove.HasWeapon(category))
				{
					removableWeapons.Add(category);
				}
			}
			// Guards against an empty list, so PickOne is never called with nothing to choose from
			// and no weapon is removed.
			if (removableWeapons.Count <= 0)
			{
				return;
			}
			// For example, holding Mana1 and Mana3 gives a two-item list and one of them is
			// removed. A Free weapon is never a candidate.
			WeaponCategories weaponCategories = GameMath.PickOne(removableWeapons);
			StageScript.Instance.PlayerMove.RemoveWeapon(weaponCategories);
		}

		public override bool IsAvailable
		{
			get
			{
				PlayerMoveScript playerMove = StageScript.Instance.PlayerMove;
				return playerMove.HasWeapon(WeaponCategories.Mana1) || playerMove.HasWeapon(WeaponCategories.Mana2) || playerMove.HasWeapon(WeaponCategories.Mana3);
			}
		}

	}
}
