/*
 * Lists the three kinds of device an input can come from.
 */
namespace Lorrevia.Input.Controller
{
    public enum Controller
    {
        GAMEPAD,
        KEYBOARD,
        MOUSE
    }
}
