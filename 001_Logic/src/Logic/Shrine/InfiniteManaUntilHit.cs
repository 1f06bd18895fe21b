/*
 * One-shot Good shrine effect that turns on the player's infinite-mana-until-hit state. It is kept
 * out of the offers while that state is already on.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class InfiniteManaUntilHit : ShrineEffect
    {
        public static readonly string EffectId = "ShrineInfiniteManaUntilHit";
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
            // Nothing is replayed on load; the state is switched on only when the shrine is first
            // used.
            if (isLoading)
                return;

            StageScript.Instance.PlayerLogic.EnableInfiniteManaUntilHit();
        }

        public override bool IsAvailable
        {
            // False while the flag is still set, so the shrine cannot be rolled a second time
            // meanwhile.
            get { return !StageScript.Instance.PlayerLogic.InfiniteManaUntilHit; }
        }
    }
}
