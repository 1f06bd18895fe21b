/*
 * Accumulates score statistics for a run as two sets: run-wide totals and per-level current
 * values. Every increment method updates both sets. ResetLevelScores clears only the current
 * values, and LevelComplete adds the level's time and time score. Several scores are computed on
 * demand from raw counts through GameGlobals rather than stored. Save and Load persist only the
 * totals and the levels-complete count.
 */
using Lorrevia.Utils;
using System.Xml.Linq;

public class Scoring
{
    // totals
    int totalEnemyScore = 0;
    int totalEnemiesKilled = 0;
    int totalExperience = 0;
    int totalRoomsCleared = 0;
    /// <summary>
    /// This is counted only for rooms that GameGlobals.IsStandardRoom accepts, while
    /// totalRoomsCleared counts every room.
    /// </summary>
    int totalStandardRoomsCleared = 0;
    int totalRoomScore = 0;
    int totalPickups = 0;
    int levelsComplete = 0;
    int totalTime = 0;
    int totalTimeScore = 0;

    public int TotalEnemyScore { get { return totalEnemyScore; } }
    public int TotalEnemiesKilled { get { return totalEnemiesKilled; } }
    public int TotalExperience { get { return totalExperience; } }
    /// <summary>
    /// This is derived from the raw experience on each read rather than stored.
    /// </summary>
    public int TotalExperienceScore { get { return GameGlobals.Score_ExperienceScore(totalExperience); } }
    public int TotalRoomsCleared { get { return totalRoomsCleared; } }
    public int TotalStandardRoomsCleared { get { return totalStandardRoomsCleared; } }
    public int TotalRoomScore { get { return totalRoomScore; } }
    public int TotalPickups { get { return totalPickups; } }
    public int TotalPickupScore { get { return GameGlobals.Score_PickupScore(totalPickups); } }
    public int LevelsComplete { get { return levelsComplete; } }
    public int LevelsCompleteScore { get { return GameGlobals.Score_LevelsCompleteScore(levelsComplete); } }
    public int TotalTime { get { return totalTime; } }
    public int TotalTimeScore { get { return totalTimeScore; } }

    /// <summary>
    /// Experience, pickup and level scores are recomputed from their counts, while enemy, room and
    /// time scores are stored sums.
    /// </summary>
    public int TotalScore { get { return
        TotalEnemyScore +
        TotalExperienceScore +
        TotalRoomScore +
        TotalPickupScore + 
        LevelsCompleteScore +
        TotalTimeScore;
        } }

    // current
    int currentEnemyScore = 0;
    int currentEnemiesKilled = 0;
    int currentExperience = 0;
    int currentRoomsCleared = 0;
    int currentRoomScore = 0;
    int currentPickups = 0;
    int currentTime = 0;
    int currentTimeScore = 0;

    /// <summary>
    /// This uses the level-complete score of the latest level rather than the run-wide levels
    /// total.
    /// </summary>
    public int CurrentScore
    {
        get { return currentEnemyScore + CurrentLevelCompleteScore + CurrentExperienceScore + currentRoomScore + CurrentPickupScore + currentTimeScore; }
    }

    /// <summary>
    /// This passes the index of the most recent completed level. For example, after the first
    /// LevelComplete, levelsComplete is 1 and index 0 is scored.
    /// </summary>
    public int CurrentLevelCompleteScore { get { return GameGlobals.Score_LevelCompleteScore(levelsComplete-1); } }

    public int CurrentEnemyScore { get { return currentEnemyScore; } }
    public int CurrentEnemiesKilled { get { return currentEnemiesKilled; } }
    public int CurrentExperience { get { return currentExperience; } }
    public int CurrentExperienceScore
    {
        get { return GameGlobals.Score_ExperienceScore(currentExperience); }
    }
    public int CurrentRoomsCleared { get { return currentRoomsCleared; } }
    public int CurrentRoomScore { get { return currentRoomScore; } }
    public int CurrentPickups { get { return currentPickups; } }
    public int CurrentPickupScore
    {
        get { return GameGlobals.Score_PickupScore(currentPickups); }
    }
    public int CurrentTime { get { return currentTime; } }
    public int CurrentTimeScore { get { return currentTimeScore; } }

    public void LevelComplete(int levelIndex, float time)
    {
        levelsComplete++;

        // The time is truncated to whole units before scoring. For example, 95.7 becomes 95.
        int t = (int)time;
        currentTime = t;
        currentTimeScore = GameGlobals.Score_TimeScore(levelIndex, t);

        totalTime += t;
        totalTimeScore += currentTimeScore;
    }

    /// <summary>
    /// Records the time without adding a time score or counting a completed level.
    /// </summary>
    public void GameOver(float time)
    {
        int t = (int) time;
        currentTime = t;
        totalTime += t;
    }

    /// <summary>
    /// Totals and levelsComplete are kept, so this is called between levels without losing run
    /// progress.
    /// </summary>
    public void ResetLevelScores()
    {
        currentEnemiesKilled = 0;
        currentEnemyScore = 0;
        currentExperience = 0;
        currentRoomsCleared = 0;
        currentRoomScore = 0;
        currentPickups = 0;
        currentTime = 0;
        currentTimeScore = 0;
    }

    public void RoomClear(RoomTypes roomType)
    {
        currentRoomsCleared++;
        if (GameGlobals.IsStandardRoom(roomType))
            totalStandardRoomsCleared++;
        totalRoomsCleared++;

        // The room score is looked up by room type and added to both the level and run sums.
        int rs = GameGlobals.Score_RoomScore(roomType);

        currentRoomScore += rs;
        totalRoomScore += rs;
    }

    public void IncPickups()
    {
        currentPickups++;
        totalPickups++;
    }

    public void IncExperience(int experience)
    {
        currentExperience += experience;
        totalExperience += experience;
    }

    public void IncKilledEnemies()
    {
        currentEnemiesKilled++;
        totalEnemiesKilled++;
    }

    public void IncEnemyScore(int score)
    {
        currentEnemyScore += score;
        totalEnemyScore += score;
    }

    /// <summary>
    /// Only totals and levelsComplete are written, so current-level values are not restored by
    /// Load.
    /// </summary>
    public void Save(XElement xe, bool insideLevel)
    {
        XDocHelper.SetIntAttribute(xe, "totalEnemyScore", totalEnemyScore);
        XDocHelper.SetIntAttribute(xe, "totalEnemiesKilled", totalEnemiesKilled);
        XDocHelper.SetIntAttribute(xe, "totalExperience", totalExperience);
        XDocHelper.SetIntAttribute(xe, "totalRoomsCleared", totalRoomsCleared);
        XDocHelper.SetIntAttribute(xe, "totalRoomScore", totalRoomScore);
        XDocHelper.SetIntAttribute(xe, "totalPickups", totalPickups);
        XDocHelper.SetIntAttribute(xe, "levelsComplete", levelsComplete);
        XDocHelper.SetIntAttribute(xe, "totalTime", totalTime);
        XDocHelper.SetIntAttribute(xe, "totalTimeScore", totalTimeScore);
        XDocHelper.SetIntAttribute(xe, "totalStandardRoomsCleared", totalStandardRoomsCleared);
    }

    /// <summary>
    /// Reads the same attribute names that Save writes, and leaves the current-level fields as they
    /// are.
    /// </summary>
    public void Load(XElement xe)
    {
        totalEnemyScore = XDocHelper.ParseIntAttribute(xe, "totalEnemyScore");
        totalEnemiesKilled = XDocHelper.ParseIntAttribute(xe, "totalEnemiesKilled");
        totalExperience = XDocHelper.ParseIntAttribute(xe, "totalExperience");
        totalRoomsCleared = XDocHelper.ParseIntAttribute(xe, "totalRoomsCleared");
        totalRoomScore = XDocHelper.ParseIntAttribute(xe, "totalRoomScore");
        totalPickups = XDocHelper.ParseIntAttribute(xe, "totalPickups");
        levelsComplete = XDocHelper.ParseIntAttribute(xe, "levelsComplete");
        totalTime = XDocHelper.ParseIntAttribute(xe, "totalTime");
        totalTimeScore = XDocHelper.ParseIntAttribute(xe, "totalTimeScore");
        totalStandardRoomsCleared = XDocHelper.ParseIntAttribute(xe, "totalStandardRoomsCleared");
    }
}
