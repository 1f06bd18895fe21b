namespace Lorrevia.Input
{
    /// <summary>
    /// Gamepad buttons. ERROR marks "no button" and is the count of the real ones.
    /// </summary>
    public enum Buttons
    {
        A,
        B,
        X,
        Y,
        LEFT_SHOULDER,
        RIGHT_SHOULDER,
        START,
        BACK,
        DPAD_UP,
        DPAD_DOWN,
        DPAD_LEFT,
        DPAD_RIGHT,
        LEFT_STICK,
        RIGHT_STICK,
        ERROR
    }

    public enum Stick
    {
        Left,
        Right
    }

    public enum StickDirection
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    public enum Trigger
    {
        Left,
        Right
    }

    /// <summary>
    /// What a bindable action takes: a button, an analog button (trigger), two directions or four.
    /// </summary>
    public enum InputType
    {
        BUTTON,
        ANALOG_BUTTON,
        DIRECTIONAL,
        DIRECTIONAL_4
    }
}
