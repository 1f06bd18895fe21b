using UnityEngine;

namespace Lorrevia.Input.Controller
{
    /// <summary>
    /// Binds the menu inputs: directions on the d-pad, left stick and arrow keys; A, Return or
    /// Space to interact; B or Escape to cancel; X, Y, + and -; L and R to change page; ZL and ZR
    /// to go to the first and last entry.
    /// </summary>
    public static class GameControllerManager
    {
        private static bool initialized;

        public static void Init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;

            InputGroup menu = InputManager.Instance.MenuGroup;
            Bind(menu, InputManager.MenuInputCodes.Up, Buttons.DPAD_UP, StickDirection.UP, KeyCode.UpArrow);
            Bind(menu, InputManager.MenuInputCodes.Down, Buttons.DPAD_DOWN, StickDirection.DOWN, KeyCode.DownArrow);
            Bind(menu, InputManager.MenuInputCodes.Left, Buttons.DPAD_LEFT, StickDirection.LEFT, KeyCode.LeftArrow);
            Bind(menu, InputManager.MenuInputCodes.Right, Buttons.DPAD_RIGHT, StickDirection.RIGHT, KeyCode.RightArrow);
            menu.AddInput((int)InputManager.MenuInputCodes.Interact, new GamepadButtonInput(Buttons.A));
            menu.AddInput((int)InputManager.MenuInputCodes.Interact, new KeyboardButtonInput(KeyCode.Return));
            menu.AddInput((int)InputManager.MenuInputCodes.Interact, new KeyboardButtonInput(KeyCode.Space));
            menu.AddInput((int)InputManager.MenuInputCodes.Cancel, new GamepadButtonInput(Buttons.B));
            menu.AddInput((int)InputManager.MenuInputCodes.Cancel, new KeyboardButtonInput(KeyCode.Escape));
            menu.AddInput((int)InputManager.MenuInputCodes.X, new GamepadButtonInput(Buttons.X));
            menu.AddInput((int)InputManager.MenuInputCodes.Y, new GamepadButtonInput(Buttons.Y));
            menu.AddInput((int)InputManager.MenuInputCodes.Start, new GamepadButtonInput(Buttons.START));
            menu.AddInput((int)InputManager.MenuInputCodes.Select, new GamepadButtonInput(Buttons.BACK));
            menu.AddInput((int)InputManager.MenuInputCodes.PrevPage, new GamepadButtonInput(Buttons.LEFT_SHOULDER));
            menu.AddInput((int)InputManager.MenuInputCodes.NextPage, new GamepadButtonInput(Buttons.RIGHT_SHOULDER));
            menu.AddInput((int)InputManager.MenuInputCodes.First, new GamepadTrigger2ButtonInput(Trigger.Left));
            menu.AddInput((int)InputManager.MenuInputCodes.Last, new GamepadTrigger2ButtonInput(Trigger.Right));
        }

        private static void Bind(InputGroup menu, InputManager.MenuInputCodes code, Buttons button, StickDirection direction, KeyCode key)
        {
            menu.AddInput((int)code, new GamepadButtonInput(button));
            menu.AddInput((int)code, new GamepadStickButtonInput(Stick.Left, direction));
            menu.AddInput((int)code, new KeyboardButtonInput(key));
        }
    }
}
