namespace Lorrevia
{
    /// <summary>
    /// A controller slot; the GamePad is 0. Invalid (-1) stands for input that came from no pad.
    /// </summary>
    public enum GamepadIndex
    {
        Invalid = -1,
        NONE = Invalid
    }
}
