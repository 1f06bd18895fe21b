namespace Lorrevia.GameUtils.Mode
{
    /// <summary>
    /// The main player and the game being played: SetSetup, then StartGame creates the game and
    /// PrepareNextRound readies its first round.
    /// </summary>
    public static class GameManager
    {
        private static PlayerIndex? mainPlayerIndex;
        private static GameSetup currentSetup;
        private static GameData currentGame;

        public static PlayerIndex? MainPlayerIndex
        {
            get { return mainPlayerIndex; }
        }

        public static GameSetup CurrentSetup
        {
            get { return currentSetup; }
        }

        public static GameData CurrentGame
        {
            get { return currentGame; }
        }

        /// <summary>
        /// The data that lasts across the rounds of the current game.
        /// </summary>
        public static GameData PersistentData
        {
            get { return currentGame; }
        }

        public static void SetMainPlayer(PlayerIndex playerIndex)
        {
            mainPlayerIndex = playerIndex;
        }

        public static void ClearMainPlayer()
        {
            mainPlayerIndex = null;
        }

        public static void SetSetup(GameSetup setup)
        {
            currentSetup = setup;
        }

        public static void StartGame()
        {
            currentGame = currentSetup.CreateGame();
        }

        public static void PrepareNextRound()
        {
            currentGame.PrepareNextRound();
        }

        public static bool TryGetCurrentGame<T>(out T game) where T : GameData
        {
            game = currentGame as T;
            return game != null;
        }

        /// <summary>
        /// Ends the game and forgets its setup; the main player stays.
        /// </summary>
        public static void Clear()
        {
            currentSetup = null;
            currentGame = null;
        }
    }
}
