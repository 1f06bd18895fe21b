/*
 * Enables the postprocess component whose material is named PostproChroma on the PostprocessCamera
 * object for the fight, and disables it again on clear.
 */
using Logic.Buffs;
using UnityEngine;

namespace Logic.RoomModifier {
	public class NextGen : RoomModifier {
		
		private Postprocess postprocess;

		public NextGen(){}
		
		public override string Id { get { return "ModifierNextGen";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}

		public override void Start(FightScript fightScript) {
			var postprocesses = GameObject.Find("PostprocessCamera").GetComponents<Postprocess>();

			// Every match is enabled, but the field keeps only the last one, and that is the one
			// disabled on clear.
			if(postprocesses != null && postprocesses.Length > 0) {
				foreach(var p in postprocesses) {
					if(p.material.name == "PostproChroma") {
						postprocess = p;
						p.enabled = true;
					}
				}
			}

			fightScript.OnClear += fightScript_OnClear;
		}

		private void fightScript_OnClear(FightScript obj) {
			if(postprocess != null) {
				postprocess.enabled = false;
			}
		}
	}
}
