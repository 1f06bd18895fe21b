/*
 * Passive Mixed shrine effect that lowers Mana3 usage to 75 percent while raising Mana1 and Mana2
 * usage by 25 percent.
 */
using Logic.Buffs;

namespace Logic.Shrine
{
    class ReduceAlchemyManaUsage2 : ShrineEffect
    {
        public static readonly string EffectId = "ShrineReduceManaUsage2Alchemy";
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
            // A cost of 20 becomes 15 for Mana3 and 25 for the other two. All three lines run on
            // load too, since isLoading is ignored.
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3).MulValue(0.75f);
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1).MulValue(1.25f);
            StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2).MulValue(1.25f);
        }
    }
}
