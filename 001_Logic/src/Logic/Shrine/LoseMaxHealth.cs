/*
 * Bad shrine effect that lowers maximum health to 80 percent, rounded up.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.Shrine
{
    class LoseMaxHealth : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLoseMaxHealth";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Bad; }
        }

        public override bool IsPassive
        {
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Although it is marked passive, it returns early on load, so the reduced maximum is
            // applied only once.
            if (isLoading)
                return;

            // CeilToInt rounds up: 37 * 0.8 = 29.6 becomes 30, and 1 stays 1, so a positive
            // maximum never reaches zero here.
            StageScript.Instance.PlayerLogic.Health.MaxValue = Mathf.CeilToInt(StageScript.Instance.PlayerLogic.Health.MaxValue * 0.8f);
        }
    }
}
