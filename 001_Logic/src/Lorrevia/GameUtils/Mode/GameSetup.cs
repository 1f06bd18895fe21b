namespace Lorrevia.GameUtils.Mode
{
    /// <summary>
    /// The choices a game starts from; CreateGame makes the game's data.
    /// </summary>
    public abstract class GameSetup
    {
        private PlayerIndex playerIndex;

        protected GameSetup(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public abstract GameData CreateGame();
    }
}
