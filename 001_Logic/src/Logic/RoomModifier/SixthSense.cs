/*
 * Hides the Crosshair child of the UI root for the fight and shows it again on clear. The found
 * object is kept in a field so the clear handler restores that same one; when no Crosshair exists,
 * neither step does anything.
 */
using Logic.Buffs;
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.RoomModifier {
	public class SixthSense : RoomModifier {
		GameObject crosshair;

		public SixthSense(){}
		
		public override string Id { get { return "ModifierSixthSense";}	}

		public override float WaveThreatModifier {
			get {
				return 1f;
			}
		}

		public override void Start(FightScript fightScript) {
			fightScript.OnClear += fightScript_OnClear;

			var hud = StageScript.Instance.UIRoot;
			crosshair = Lorrevia.Utils.SceneUtils.GetChild(hud, "Crosshair");
			if(crosshair != null) {
				crosshair.SetActive(false);
			}

		}

		private void fightScript_OnClear(FightScript obj) {
			if(crosshair != null) {
				crosshair.SetActive(true);
			}
		}
	}
}
