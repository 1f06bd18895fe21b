/*
 * Hides every minimap under the Minimap object except the one for the current room. It is Bad,
 * non-passive and skipped on load.
 */
using UnityEngine;
using Lorrevia.Utils;

namespace Logic.Shrine {
	class HideMap : ShrineEffect {

		public static readonly string EffectId = "ShrineHideMap";

		public override string Id
		{
			get
			{
				return HideMap.EffectId;
			}
		}

		public override ShrineEffectCategories ShrineCategory
		{
			get
			{
				return ShrineEffectCategories.Bad;
			}
		}


		public override bool IsPassive
		{
			get
			{
				return false;
			}
		}

		public override void ApplyEffect(bool isLoading)
		{
			if (isLoading)
			{
				return;
			}
			// Passing true includes inactive children, so minimaps on disabled objects are hidden
			// too.
			MinimapScript[] minimapScripts = GameObject.Find("Minimap").GetComponentsInChildren<MinimapScript>(true);
			MinimapScript currentMinimap = null;
			// With no current room, currentMinimap stays null and every minimap that was found is
			// hidden.
			if (StageScript.Instance.CurrentRoom != null)
			{
				currentMinimap = StageScript.Instance.CurrentRoom.Minimap;
			}
			foreach (MinimapScript minimapScript in minimapScripts)
			{
				if (minimapScript != currentMinimap)
				{
					minimapScript.Hide();
				}
			}
		}
	}
}
