using Logic.Buffs;
using UnityEngine;

namespace Logic.RoomModifier {
	public class Nostalgia : RoomModifier {

		private Postprocess postprocess;

		public Nostalgia(){}
		
		public override string Id { get { return "ModifierNostalgia";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}

		public override void Start(FightScript fightScript) {

			var postprocesses = GameObject.Find("PostprocessCamera").GetComponents<Postprocess>();

			// Each component whose material is PostproPixelate is switched on; the field holds the
			// last match for the clear handler.
			if(postprocesses != null && postprocesses.Length > 0) {
				foreach(var p in postprocesses) {
					if(p.material.name == "PostproPixelate") {
						postprocess = p;
						p.enabled = true;
					}
				}
			}

			fightScript.OnClear += fightScript_OnClear;
		}

		private void fightScript_OnClear(FightScript obj) {
			// Stays null when no material matched, so clear then does nothing.
			if(postprocess != null) {
				postprocess.enabled = false;
			}
		}
	}
}
