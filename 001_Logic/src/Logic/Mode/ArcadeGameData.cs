using System.Collections.Generic;
using Lorrevia.GameUtils.Mode;

namespace Logic.Mode
{
    /// <summary>
    /// A run across its levels: the stage playing it, the score of the current round and the
    /// items unlocked by it. The stage sets Stage when it starts.
    /// </summary>
    public class ArcadeGameData : GameData
    {
        private ArcadeGameSetup setup;

        public StageScript Stage;
        public Scoring Scoring;
        public List<UnlockManager.UnlockItem> UnlockedItems = new List<UnlockManager.UnlockItem>();

        public ArcadeGameData(ArcadeGameSetup setup)
        {
            this.setup = setup;
        }

        public ArcadeGameSetup Setup
        {
            get { return setup; }
        }

        public override void ClearRound()
        {
            Stage = null;
            Scoring = null;
            UnlockedItems.Clear();
        }

        /// <summary>
        /// A round that is already prepared (going on to the next level) keeps its score.
        /// </summary>
        public override void PrepareNextRound()
        {
            if (Scoring == null)
            {
                Scoring = new Scoring();
            }
        }
    }
}
