namespace Lorrevia.Input.Controller
{
    /// <summary>
    /// One bindable action: its category name and the kind of input it takes.
    /// </summary>
    public class GameControllerBinds
    {
        public string Category;
        public InputType Type;
    }
}
