/*
 * One-shot Bad shrine effect that removes the player's current amulet. It is offered only while an
 * amulet is equipped.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class LoseAmulet : ShrineEffect
    {
        public static readonly string EffectId = "ShrineLoseAmulet";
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
            // Skipped on load, so the removal happens only when the shrine is first used.
            if (isLoading)
                return;

            // With no amulet equipped, applying the effect does nothing.
            if (StageScript.Instance.PlayerLogic.CurrentAmulet != null)
                StageScript.Instance.PlayerLogic.RemoveAmulet();
        }

        public override bool IsAvailable
        {
            get
            {
                // Returning false with no amulet keeps GetRandomEffect from offering this shrine
                // at all.
                return StageScript.Instance.PlayerLogic.CurrentAmulet != null;
            }
        }
    }
}
