/*
 * A non-passive Mixed shrine effect that, when applied outside loading, takes away every mana
 * weapon the player holds and equips new weapons for the mana categories in a list that is passed
 * to a random pick with the number removed.
 */
using Lorrevia.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Logic.Shrine
{
	class Shuffle : ShrineEffect
	{

		public static readonly string EffectId = "ShrineShuffle";
		public override string Id
		{
			get
			{
				return EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Mixed;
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
            // During loading nothing changes, so the weapon swap happens only on a live
            // activation.
            if (isLoading)
            {
                return;
            }

            var player = StageScript.Instance.PlayerLogic;
            // If the player logic or movement component is missing, the effect stops before any
            // weapon is removed.
            if (player == null)
            {
                return;
            }

            var playerMove = StageScript.Instance.PlayerMove;
            if (playerMove == null)
            {
                return;
            }

            // remove mana
            var removed = 0;
            // Walks the enum range Mana1 through Mana3, so it relies on those values being
            // consecutive; e.g. holding Mana1 and Mana3 gives removed = 2.
            for (var w = WeaponCategories.Mana1; w <= WeaponCategories.Mana3; w++)
            {
                if (playerMove.HasWeapon(w))
                {
                    removed++;
                    playerMove.RemoveWeapon(w);
                }
            }

            var manaWeapons = new List<WeaponCategories>(3);
            manaWeapons.Add(WeaponCategories.Mana1);
            manaWeapons.Add(WeaponCategories.Mana2);
            manaWeapons.Add(WeaponCategories.Mana3);

            // pick weapons
            Lorrevia.Utils.GameMath.Random.Pick(manaWeapons, removed);

            // Equips one weapon for each category left in the list after the pick, each built from
            // the stage's unlock state, spawned-weapon record and random source.
            foreach(var m in manaWeapons)
            {
                player.EquipWeapon(WeaponDefinitionManager.GetWeapon(m, UnlockManager.Instance, StageScript.Instance.IgnoreUnlockManager, StageScript.Instance.SpawnedWeapons, StageScript.Instance.Random), false);
            }

        }
    }
}
