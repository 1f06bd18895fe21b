/*
 * Active one-shot perk that calls UpgradePerk once on each accumulative perk the player already
 * holds and can still upgrade.
 */
using UnityEngine;
using Logic;
using Lorrevia.Utils;
using System.Collections.Generic;

namespace Logic.Perks
{
    public class MasterOfTheArts : Perk
    {
        public MasterOfTheArts()
        {
        }

        public static readonly string PerkId = "PerkMasterOfTheArts";

        public override string Id
        {
            get { return MasterOfTheArts.PerkId; }
        }

        public override PerkCategories PerkCategory
        {
            get { return PerkCategories.OneShot; }
        }

        public override bool IsPassive
        {
            get { return false; }
        }

        public override void ApplyPerk(bool isLoading, int level)
        {
            // Does nothing when the Player object or its PlayerLogicScript cannot be found.
            GameObject player = GameObject.Find("Player");
            if (player == null)
                return;

            PlayerLogicScript playerLogic = player.GetComponent<PlayerLogicScript>();
            if (playerLogic == null)
                return;

            List<PlayerPerks.PlayerPerk> accumulativePerks = playerLogic.PlayerPerks.GetAccumulativePerks();
            foreach (PlayerPerks.PlayerPerk perk in accumulativePerks)
            {
                // A level above zero limits this to perks already taken, and CanUpgrade skips
                // those that cannot go higher; isLoading is passed to UpgradePerk unchanged.
                if (perk.CanUpgrade && perk.Level > 0)
                    playerLogic.PlayerPerks.UpgradePerk(perk, isLoading);
            }
        }
    }
}
