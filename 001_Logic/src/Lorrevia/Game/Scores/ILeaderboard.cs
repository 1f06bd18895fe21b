using System;
using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
    /// <summary>
    /// A board found by LeaderboardManager.RequestLeaderboard. Entry requests answer through the
    /// callback with the board, the result, the entries, the index of the first one, the board's
    /// entry count (-1 when unknown) and the caller's parameters.
    /// </summary>
    public interface ILeaderboard
    {
        int EntryCount { get; }

        /// <summary>
        /// Entries from index start up to, not including, end.
        /// </summary>
        void RequestScores(int start, int end, object parameters, Action<ILeaderboard, LeaderboardRequestResult, IEnumerable<ILeaderboardEntry>, int, int, object> callback);

        /// <summary>
        /// The player's entry with up to 'above' entries before it and 'below' after it; the first
        /// page when the player has no entry.
        /// </summary>
        void RequestScoresAroundPlayer(PlayerIndex playerIndex, int above, int below, object parameters, Action<ILeaderboard, LeaderboardRequestResult, IEnumerable<ILeaderboardEntry>, int, int, object> callback);
    }
}
