namespace Lorrevia.Game.Scores
{
    public static class Player
    {
        /// <summary>
        /// The signed-in gamer's name as the boards show it; empty when nobody is signed in there.
        /// </summary>
        public static string GetPlayerName(PlayerIndex playerIndex)
        {
            ISignedInGamer gamer = PlatformInterface.Instance.GetGamer(playerIndex);
            return gamer != null ? gamer.Gamertag : string.Empty;
        }
    }
}
