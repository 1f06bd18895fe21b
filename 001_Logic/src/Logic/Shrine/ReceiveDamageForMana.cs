/*
 * Passive Mixed shrine effect that trades armour for mana: armour effectiveness drops to 80
 * percent and mana regeneration from damage rises by 0.35.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReceiveDamageForMana : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReceiveDamageForMana";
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
            get { return true; }
        }

        public override void ApplyEffect(bool isLoading)
        {
            // Both lines run on load too. MulValue scales armour effectiveness, while IncValue
            // adds a flat 0.35.
            StageScript.Instance.PlayerLogic.ArmorEffectiveness.MulValue(0.8f);
            StageScript.Instance.PlayerLogic.ManaRegenerationFromDamage.IncValue(0.35f);
        }
    }
}
