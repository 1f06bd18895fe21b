/*
 * One-shot Bad shrine effect that sets the player's current experience to zero.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class LoseExperience : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLoseExperience";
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
            // Skipped on load, so restoring a run does not erase experience gathered after the
            // shrine was used.
            if (isLoading)
                return;

            StageScript.Instance.PlayerLogic.Experience.Value = 0;
        }
    }
}
