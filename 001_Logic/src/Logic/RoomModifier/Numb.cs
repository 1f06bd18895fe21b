/*
 * Hides four HUD elements under the stage's UI root at fight start and shows them again when the
 * fight clears. HideHUD records each element it actually found in hiddenHUD, which the clear
 * handler walks to re-enable before emptying it.
 */
using Logic.Buffs;
using System.Collections.Generic;
using UnityEngine;
using Lorrevia.Utils;
namespace Logic.RoomModifier {
	public class Numb : RoomModifier {
		List<GameObject> hiddenHUD = new List<GameObject>();

		public Numb(){}
		
		public override string Id { get { return "ModifierNumb";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnClear += fightScript_OnClear;



			var hud = StageScript.Instance.UIRoot;

			// Emptied first so objects left from an earlier Start are not restored twice.
			hiddenHUD.Clear();
			HideHUD("ManaPouch");
			HideHUD("OrbMana");
			HideHUD("OrbHealth");
			HideHUD("ItemAmulet");
		}

		void HideHUD(string name) {
			var go = Lorrevia.Utils.SceneUtils.GetChild(StageScript.Instance.UIRoot, name);
			// A name with no matching child is skipped and never recorded.
			if(go != null) {
				go.SetActive(false);
				hiddenHUD.Add(go);
			}
		}

		private void fightScript_OnClear(FightScript obj) {
			foreach(var go in hiddenHUD) {
				if(go != null) {
					go.SetActive(true);
				}
			}
			hiddenHUD.Clear();
		}

	}
}
