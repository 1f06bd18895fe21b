/*
 * For the wave, sets the mana usage factor of the three mana weapon categories to 100000 through
 * SetValue buffs and doubles the damage boost of the Free category.
 */
using Logic.Buffs;

namespace Logic.RoomModifier {
	public class WandChallenge : RoomModifier {

		public WandChallenge(){}
		
		public override string Id { get { return "ModifierWandChallenge";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana1), new BuffFloat(BuffTypes.SetValue, 100000f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana2), new BuffFloat(BuffTypes.SetValue, 100000f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryManaUsageFactor(WeaponCategories.Mana3), new BuffFloat(BuffTypes.SetValue, 100000f));
			// Only the Free category gets the damage buff; the mana categories get none.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.CategoryDamageBoost(WeaponCategories.Free), new BuffFloat(BuffTypes.Multiplicative, 2f));
		}
	}
}
