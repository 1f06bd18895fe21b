namespace Lorrevia.Game.Scores
{
    /// <summary>
    /// Whose scores a board request returns. The high-score filter offers the first two.
    /// </summary>
    public enum ScoreLocations
    {
        World,
        Local,
        AllScores
    }

    public enum ScorePeriod
    {
        AllTime,
        Day
    }

    public enum SortModes
    {
        Ascending,
        Descending
    }

    public enum LeaderboardRequestResult
    {
        Ok,
        NetworkError,
        PermissionError,
        VersionError,
        ErrorUnknown
    }
}
