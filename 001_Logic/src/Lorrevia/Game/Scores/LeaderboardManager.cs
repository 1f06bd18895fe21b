using System;
using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
    /// <summary>
    /// The platform's score boards, found by name. Every answer comes through a callback.
    /// </summary>
    public abstract class LeaderboardManager
    {
        /// <summary>
        /// Which scores rank first: with Descending the highest.
        /// </summary>
        public SortModes SortMode = SortModes.Descending;

        public abstract bool SupportsScoreDetails { get; }

        public abstract void RequestLeaderboard(PlayerIndex playerIndex, string leaderboardName, ScoreLocations filter, ScorePeriod period, object parameters, Action<ILeaderboard, LeaderboardRequestResult, object> callback);

        /// <summary>
        /// The callback gets the player's zero-based place on the board (-1 without an entry), the
        /// number of entries and the parameters.
        /// </summary>
        public abstract void BestPlace(PlayerIndex playerIndex, ScoreLocations filter, ScorePeriod period, string leaderboardName, object parameters, Action<int, int, object> callback);

        /// <summary>
        /// Records a finished run's score and details on the board. The callback, if any, gets the
        /// result.
        /// </summary>
        public abstract void WriteScore(PlayerIndex playerIndex, string leaderboardName, int score, IList<int> extraData, Action<LeaderboardRequestResult> callback = null);
    }
}
