/*
 * On a fresh pick, subscribes a one-shot handler to the stage's OnStartRoomFight event. When the
 * next room fight starts, the handler passes 30 to the player's SetTemporalInvulnerability.
 */
using Logic.Perks;
using UnityEngine;

namespace Logic.Perks
{
    public class UnlimitedPower : Perk
    {
        public override string Id { get { return "PerkUnlimitedPower"; } }
        public override PerkCategories PerkCategory{get { return PerkCategories.Reusable; }}

        public override bool IsPassive { get { return false; } }

		public override void ApplyPerk (bool isLoading, int level)
		{
            if (isLoading)
            {
                return;
            }
            // Skipped on load, so only a fresh pick registers the handler.
            StageScript.Instance.OnStartRoomFight += Instance_OnStartRoomFight;
		}
        
        void Instance_OnStartRoomFight(RoomScript arg1, FightScript arg2)
        {
            // Unsubscribing first makes the handler act for a single fight, even if the player
            // lookup below fails.
            StageScript.Instance.OnStartRoomFight -= Instance_OnStartRoomFight;
            PlayerLogicScript playerLogic = StageScript.Instance.PlayerLogic;
            if (playerLogic == null)
            {
                return;
            }
            playerLogic.SetTemporalInvulnerability(30f);
        }
}
}
