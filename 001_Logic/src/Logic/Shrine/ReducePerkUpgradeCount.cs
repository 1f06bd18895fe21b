/*
 * Passive Bad shrine effect that lowers PerkSelection by one, never below one.
 */
using System;
using System.Linq;
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReducePerkUpgradeCount : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReducePerkUpgradeCount";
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
            // Math.Max clamps at 1: a value of 3 becomes 2 and a value of 1 stays 1. This also
            // runs on load, since isLoading is ignored.
            StageScript.Instance.PlayerLogic.PerkSelection = Math.Max(1, StageScript.Instance.PlayerLogic.PerkSelection - 1);
        }
    }
}
