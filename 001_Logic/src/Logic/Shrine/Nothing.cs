/*
 * Mixed shrine effect with no outcome: ApplyEffect changes nothing on first use or on load, and
 * IsAvailable keeps its base value of true, so it can always be rolled.
 */
namespace Logic.Shrine
{
    class Nothing : ShrineEffect
    {
        public static readonly string EffectId = "ShrineNothing";
        public override string Id
        {
            get { return EffectId; }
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
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Do nothing
        }
    }
}
