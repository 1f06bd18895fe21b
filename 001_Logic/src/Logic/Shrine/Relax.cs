/*
 * One-shot Mixed shrine effect that adds wave buffs slowing fire rate for the three mana
 * categories and raising their mana regeneration multipliers. The Free category is left alone.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class Relax : ShrineEffect
    {
        public static readonly string EffectId = "ShrineRelax";
        public override string Id
        {
            get { return EffectId; }
        }

        public override ShrineEffectCategories ShrineCategory
        {
            get { return ShrineEffectCategories.Mixed; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Skipped on load, so the wave buffs are added only when the shrine is first used.
            if (isLoading)
                return;

            // A multiplicative 0.7 on each mana category's fire-rate factor, so 10 shots per
            // second would drop to 7.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Multiplicative, 0.7f));
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Multiplicative, 0.7f));
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.GetFireRateFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Multiplicative, 0.7f));

            // An additive 0.1 on each regeneration multiplier, so a multiplier of 1.0 would become
            // 1.1.
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Additive, 0.1f));
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Additive, 0.1f));
            StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Additive, 0.1f));
        }
    }
}
