/*
 * One-shot passive perk that gives the player's Free weapon a 20% chance of a Slowdown effect in
 * both its primary and alternate effect slots, after finding the Player object and both its logic
 * and move components.
 */
using UnityEngine;
using Lorrevia.Utils;


namespace Logic.Perks
{
    public class WandShock : Perk
    {
        public static readonly string PerkId = "PerkWandShock";

        public override string Id
        {
            get { return PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            GameObject go = GameObject.Find("Player");
            if (go == null)
                return;

            PlayerLogicScript playerLogic = go.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            PlayerMoveScript playerMove = go.GetComponent<PlayerMoveScript>();
            if (playerMove == null)
                return;

            // Both effect slots get the same state and chance. Neither level nor isLoading is
            // used, so applying the perk again writes the same values.
            playerMove.GetWeapon(WeaponCategories.Free).Effect = EnemyStateEffects.Slowdown;
            playerMove.GetWeapon(WeaponCategories.Free).EffectChance = 0.2f;
            playerMove.GetWeapon(WeaponCategories.Free).AlternateEffect = EnemyStateEffects.Slowdown;
            playerMove.GetWeapon(WeaponCategories.Free).AlternateEffectChance = 0.2f;
        }        
    }
}
