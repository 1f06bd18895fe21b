using System.Collections.Generic;

namespace Lorrevia.Game.Scores
{
    /// <summary>
    /// One row of a board. GlobalRank is zero-based. ExtraData holds the run details written with
    /// the score (see LeaderboardHelper.ExtraData).
    /// </summary>
    public interface ILeaderboardEntry
    {
        int GlobalRank { get; }

        string Gamertag { get; }

        int Score { get; }

        IList<int> ExtraData { get; }

        IGamer GetGamer();
    }
}
