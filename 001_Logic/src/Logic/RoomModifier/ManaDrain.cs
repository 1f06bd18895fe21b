/*
 * Lowers mana regeneration for the three mana weapon categories and rates wave threat at 0.9.
 * Start adds one additive -0.2 buff to each category's regeneration multiplier through the
 * player's wave buffs.
 */
using Logic.Buffs;
using UnityEngine;
namespace Logic.RoomModifier {
	public class ManaDrain : RoomModifier {

		public ManaDrain(){}
		
		public override string Id { get { return "ModifierManaDrain";} }

		public override float WaveThreatModifier {
			get {
				return 0.9f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			// Each category gets its own BuffFloat; the Free category is not touched.
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana1), new BuffFloat(BuffTypes.Additive, -0.2f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana2), new BuffFloat(BuffTypes.Additive, -0.2f));
			StageScript.Instance.PlayerLogic.AddWaveBuff(StageScript.Instance.PlayerLogic.ManaRegenerationMultiplier(WeaponCategories.Mana3), new BuffFloat(BuffTypes.Additive, -0.2f));
		}
	}
}
