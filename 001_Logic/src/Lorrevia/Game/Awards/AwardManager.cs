/*
 * Keeps the awards unlocked this session as "player/award" strings in one set. UnlockAward logs
 * only the first unlock of each pair, and GetAwards lists one player's awards by filtering on that
 * prefix.
 */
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
            // HashSet.Add returns false for a duplicate, so a repeated unlock logs nothing; One
            // and "Kill10" are stored as "One/Kill10".
            if (unlocked.Add(playerIndex + "/" + awardId))
            {
                Debug.Log("Award unlocked for " + playerIndex + ": " + awardId);
            }
        }

        public List<string> GetAwards(PlayerIndex playerIndex)
        {
            List<string> awards = new List<string>();
            foreach (string award in unlocked)
            {
                if (award.StartsWith(playerIndex + "/"))
                {
                    // Cuts at the first '/', so the player prefix is removed and the rest of the
                    // award id is kept whole.
                    awards.Add(award.Substring(award.IndexOf('/') + 1));
                }
            }
            return awards;
        }
    }
}
