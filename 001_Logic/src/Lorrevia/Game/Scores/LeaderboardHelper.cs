using System;
using System.Globalization;
using Logic.CharacterClasses;
using Logic.Mode;

namespace Lorrevia.Game.Scores
{
    /// <summary>
    /// Board names: one per class and difficulty, and one per day for the daily challenge.
    /// </summary>
    public static class LeaderboardHelper
    {
        public static string LeaderboardName(CharacterClass characterClass, GameDifficulty difficulty)
        {
            return characterClass.Id + "_" + difficulty;
        }

        public static string DailyChallengeLeaderboardName(DateTime date)
        {
            return "Daily_" + date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes a finished run's total score to its board (the day's board for a daily
        /// challenge) with the details the high-score screen shows, in its slot order: floor
        /// reached, player level, kills, class position, rooms cleared, items picked up, won
        /// (0 or 1), time in seconds, damage dealt and damage taken.
        /// </summary>
        public static void WriteScore(ArcadeGameData game, int playerLevel, bool won, int damageInflicted, int damageTaken)
        {
            ArcadeGameSetup setup = game.Setup;
            Scoring scoring = game.Scoring;
            string name = setup.DailyChallengeDate.HasValue
                ? DailyChallengeLeaderboardName(setup.DailyChallengeDate.Value)
                : LeaderboardName(setup.CharacterClass, setup.Difficulty);
            int[] extraData =
            {
                scoring.LevelsComplete + (won ? 0 : 1),
                playerLevel,
                scoring.TotalEnemiesKilled,
                CharacterClassManager.GetClassIndex(setup.CharacterClass),
                scoring.TotalRoomsCleared,
                scoring.TotalPickups,
                won ? 1 : 0,
                scoring.TotalTime,
                damageInflicted,
                damageTaken
            };
            PlatformInterface.Instance.LeaderboardManager.WriteScore(setup.PlayerIndex, name, scoring.TotalScore, extraData);
        }
    }
}
