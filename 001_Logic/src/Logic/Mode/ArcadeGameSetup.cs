using System;
using Logic.CharacterClasses;
using Lorrevia.GameUtils.Mode;

namespace Logic.Mode
{
    /// <summary>
    /// A run's choices. LoadGame resumes the saved run; DailyChallengeDate is set for the daily
    /// challenge.
    /// </summary>
    public class ArcadeGameSetup : GameSetup
    {
        public bool LoadGame;
        public CharacterClass CharacterClass;
        public GameDifficulty Difficulty = GameDifficulty.Normal;
        public DateTime? DailyChallengeDate;

        public ArcadeGameSetup(PlayerIndex playerIndex)
            : base(playerIndex)
        {
        }

        public override GameData CreateGame()
        {
            return new ArcadeGameData(this);
        }
    }
}
