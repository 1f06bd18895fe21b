using System.Collections.Generic;
using UnityEngine;

namespace Lorrevia.Game.Awards
{
    /// <summary>
    /// Awards each player has earned this session; each is announced once.
    /// </summary>
    public class AwardManager
    {
        public static AwardManager Instance { get; internal set; }

        private HashSet<string> unlocked = new HashSet<string>();

        public void UnlockAward(PlayerIndex playerIndex, string awardId)
        {
            if (unlocked.Add(playerIndex + "/" + awardId))
            {
                Debug.Log("Award unlocked for " + playerIndex + ": " + awardId);
            }
        }
    }
}
