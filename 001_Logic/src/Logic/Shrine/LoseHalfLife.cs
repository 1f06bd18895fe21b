/*
 * One-shot Bad shrine effect that halves the player's current health and leaves the maximum
 * untouched.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class LoseHalfLife : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLoseHalfLife";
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
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            if (isLoading)
                return;

            // Scales the current value, so 75 health becomes 37.5. It is skipped on load so health
            // is not halved again.
            StageScript.Instance.PlayerLogic.Health.Value *= 0.5f;
        }
    }
}
