using Logic.Buffs;

namespace Logic.Shrine
{
    /// <summary>
    /// Bad passive effect: the fire rate of every weapon category drops fifteen percent.
    /// </summary>
    class ReduceAttackRate : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceAttackRate";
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
            // Fire-rate factors are not saved, so this runs again on load. All four categories,
            // Free included, get the same factor of 0.85, so 10 shots per second becomes 8.5.
            StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Free).MulValue(0.85f);
            StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1).MulValue(0.85f);
            StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2).MulValue(0.85f);
            StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3).MulValue(0.85f);
        }
    }
}
