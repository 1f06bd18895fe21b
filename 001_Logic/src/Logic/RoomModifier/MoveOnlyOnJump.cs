/*
 * Loads the Modifiers/MoveOnlyOnJump prefab, attaches a fresh instance to the player's movement
 * object, and destroys it when the fight clears. The instance is kept in a field so the clear
 * handler can find it.
 */
using Logic.Buffs;
using UnityEngine;
using System;
namespace Logic.RoomModifier {
	public class MoveOnlyOnJump : RoomModifier {

		private GameObject moveOnlyOnJumpObject;

		public MoveOnlyOnJump(){}
		
		public override string Id { get { return "ModifierMoveOnlyOnJump";} }

		public override float WaveThreatModifier {
			get {
				return 1.0f;
			}
		}
		
		public override void Start(FightScript fightScript) {
			moveOnlyOnJumpObject = (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Modifiers/MoveOnlyOnJump"))) as GameObject;
			// Local position and rotation are reset after parenting so the instance sits exactly
			// on the player instead of keeping its prefab offset.
			moveOnlyOnJumpObject.transform.parent = StageScript.Instance.PlayerMove.transform;
			moveOnlyOnJumpObject.transform.localPosition = Vector3.zero;
			moveOnlyOnJumpObject.transform.localRotation = Quaternion.identity;

			fightScript.OnClear += fightScript_OnClear;
		}

		private void fightScript_OnClear(FightScript obj) {
			// Unity reports a destroyed object as null here, so an instance already gone is
			// skipped.
			if(moveOnlyOnJumpObject != null) {
				UnityEngine.Object.Destroy(moveOnlyOnJumpObject);
			}
		}
	}
}
