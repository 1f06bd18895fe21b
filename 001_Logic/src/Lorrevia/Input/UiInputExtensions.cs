namespace Lorrevia.Input
{
    /// <summary>
    /// Input codes of simple UI input groups.
    /// </summary>
    public static class UiInputExtensions
    {
        public const int Press = 0;
    }
}
