/*
 * Passive Bad shrine effect that scales the player's move speed to 85 percent, so a speed of 6
 * becomes 5.1.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceSpeed : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceSpeed";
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
            // Runs on load too, since isLoading is not checked.
            StageScript.Instance.PlayerLogic.MoveSpeed.MulValue(0.85f);
        }
    }
}
