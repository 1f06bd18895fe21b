/*
 * Gives the player a random weapon. It picks a category based on which mana weapons are already
 * held, then picks a weapon definition for that category and equips it. It is non-passive and
 * skipped on load.
 */
using Lorrevia.Utils;

namespace Logic.Shrine {
	class GodsGift : ShrineEffect {

		public static readonly string EffectId = "ShrineGodsGift";

		public override string Id
		{
			get
			{
				return GodsGift.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Good;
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
			PlayerMoveScript playerMove = StageScript.Instance.PlayerMove;
			// The three HasWeapon flags and the shared GameMath.Random feed the category choice;
			// Free is not queried.
			WeaponCategories randomWeaponCategory = GameGlobals.GetRandomWeaponCategory(playerMove.HasWeapon(WeaponCategories.Mana1), playerMove.HasWeapon(WeaponCategories.Mana2), playerMove.HasWeapon(WeaponCategories.Mana3), GameMath.Random);
			WeaponDefinition weapon = WeaponDefinitionManager.GetWeapon(randomWeaponCategory, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, GameMath.Random);
			StageScript.Instance.PlayerLogic.EquipWeapon(weapon, true);
		}

	}
}
