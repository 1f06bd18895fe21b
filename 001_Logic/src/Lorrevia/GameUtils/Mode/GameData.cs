namespace Lorrevia.GameUtils.Mode
{
    /// <summary>
    /// A running game's data, kept across scene loads. A round is one attempt: ClearRound drops a
    /// finished one and PrepareNextRound sets up the next.
    /// </summary>
    public abstract class GameData
    {
        public abstract void ClearRound();

        public abstract void PrepareNextRound();
    }
}
