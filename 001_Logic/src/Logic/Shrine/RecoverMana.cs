/*
 * One-shot Good shrine effect that fills all three mana pools to their maximum. It is offered only
 * while at least one pool is below full.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class RecoverMana : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRecoverMana";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Good; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Skipped on load, so the refill is granted only when the shrine is first used.
            if (isLoading)
                return;

            PlayerLogicScript playerLogic = StageScript.Instance.PlayerLogic;

            // Each pool is set straight to its maximum, so a pool at 10 of 100 ends at 100
            // whatever its prior value.
            playerLogic.Mana1.Value = playerLogic.Mana1.MaxValue;
            playerLogic.Mana2.Value = playerLogic.Mana2.MaxValue;
            playerLogic.Mana3.Value = playerLogic.Mana3.MaxValue;
        }

        public override bool IsAvailable
        {
            get
            {
                PlayerLogicScript pl = StageScript.Instance.PlayerLogic;
                // True if any one of the three pools is short. With all three full the shrine
                // would change nothing, so it is not offered.
                return pl.Mana1.Value < pl.Mana1.MaxValue || pl.Mana2.Value < pl.Mana2.MaxValue || pl.Mana3.Value < pl.Mana3.MaxValue;
            }
        }
    }
}
