/*
 * Picks one of the three mana pools at random and specialises in it. That pool's maximum and
 * current value are tripled, while the other two pools lose a quarter of their current value and
 * of their maximum.
 */
using System;
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class Specialist : Perk
    {
        public override string Id { get { return "PerkSpecialist"; } }
        public override PerkCategories PerkCategory { get { return PerkCategories.Reusable; } }
        public override bool IsPassive { get { return true; } }

        public override void ApplyPerk(bool isLoading, int level)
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
            // Returns on load before drawing a random number, so reloading neither rerolls the
            // choice nor reapplies the multipliers.
            if (isLoading)
            {
                return;
            }

            // Next(3) yields 0, 1 or 2, choosing Mana1, Mana2 or Mana3 as the favoured pool; the
            // three cases mirror each other.
            switch(Lorrevia.Utils.GameMath.Random.Next(3))
            {
                case 0:
                    playerLogic.Mana1.MaxValue *= 3;
                    playerLogic.Mana1.Value *= 3;
                    playerLogic.Mana2.Value *= 0.75f;
                    playerLogic.Mana3.Value *= 0.75f;
                    // Maximums are rounded to whole numbers with Mathf.RoundToInt, e.g. a maximum
                    // of 100 becomes 75, and 90 becomes 68 because 67.5 rounds to the even
                    // neighbour.
                    playerLogic.Mana2.MaxValue = Mathf.RoundToInt(playerLogic.Mana2.MaxValue * 0.75f);
                    playerLogic.Mana3.MaxValue = Mathf.RoundToInt(playerLogic.Mana3.MaxValue * 0.75f);
                    break;
                case 1:
                    playerLogic.Mana2.MaxValue *= 3;
                    playerLogic.Mana2.Value *= 3;
                    playerLogic.Mana1.Value *= 0.75f;
                    playerLogic.Mana3.Value *= 0.75f;
                    playerLogic.Mana1.MaxValue = Mathf.RoundToInt(playerLogic.Mana1.MaxValue * 0.75f);
                    playerLogic.Mana3.MaxValue = Mathf.RoundToInt(playerLogic.Mana3.MaxValue * 0.75f);
                    break;
                case 2:
                    playerLogic.Mana3.MaxValue *= 3;
                    playerLogic.Mana3.Value *= 3;
                    playerLogic.Mana1.Value *= 0.75f;
                    playerLogic.Mana2.Value *= 0.75f;
                    playerLogic.Mana1.MaxValue = Mathf.RoundToInt(playerLogic.Mana1.MaxValue * 0.75f);
                    playerLogic.Mana2.MaxValue = Mathf.RoundToInt(playerLogic.Mana2.MaxValue * 0.75f);
                    break;
            }
        }
    }
}
