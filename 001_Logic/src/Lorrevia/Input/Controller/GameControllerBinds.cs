namespace Lorrevia.Input.Controller
{
    /// <summary>
    /// One bindable action: its category name, the kind of input it takes, its code in the player's
    /// input group and the gamepad input it is bound to. The group reads the action through the
    /// bind, so a new Input takes effect at once.
    /// </summary>
    public class GameControllerBinds : ButtonInputState
    {
        public string Category;
        public InputType Type;
        public int Code;
        public ButtonInputState Input;

        public override bool IsDown
        {
            get { return Input.IsDown; }
        }
    }
}
