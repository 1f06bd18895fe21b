/*
 * Sets up the menu input group once and holds the player's bindable actions together with their
 * default gamepad inputs. Init registers several gamepad and keyboard inputs under each menu code
 * of InputManager.Instance.MenuGroup, so any one of them sets that code. Binds is built when the
 * class is first used, and each entry pairs an action code with the ButtonInputState it currently
 * reads. Rebind swaps that input for whatever the map dialog caught. Init needs
 * InputManager.Instance to exist, and it does nothing after its first call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorrevia.Input.Controller
{
    /// <summary>
    /// Binds the menu inputs: directions on the d-pad, left stick and arrow keys; A, Return or
    /// Space to interact; B or Escape to cancel; X, Y, + and -; L and R to change page; ZL and ZR
    /// to go to the first and last entry. Also holds the player's bindable actions.
    /// </summary>
    public static class GameControllerManager
    {
        /// <summary>
        /// Set by the first Init so that later calls return early. InputGroup.AddInput appends to a
        /// list, so a second run would register every menu input a second time under the same code.
        /// </summary>
        private static bool initialized;

        /// <summary>
        /// The actions of the player's input group (PlayerMoveScript) with their gamepad inputs.
        /// </summary>
        public static readonly List<GameControllerBinds> Binds = new List<GameControllerBinds>
        {
            PlayerBind("Attack", InputType.ANALOG_BUTTON, InputButtons.Attack, new GamepadTrigger2ButtonInput(Trigger.Right)),
            PlayerBind("AltAttack", InputType.ANALOG_BUTTON, InputButtons.AltAttack, new GamepadTrigger2ButtonInput(Trigger.Left)),
            PlayerBind("Jump", InputType.BUTTON, PlayerMoveScript.JumpInput, new GamepadButtonInput(Buttons.A)),
            PlayerBind("Sprint", InputType.BUTTON, PlayerMoveScript.SprintInput, new GamepadButtonInput(Buttons.B)),
            PlayerBind("NextWeapon", InputType.BUTTON, PlayerMoveScript.NextWeaponInput, new GamepadButtonInput(Buttons.RIGHT_SHOULDER)),
            PlayerBind("PreviousWeapon", InputType.BUTTON, PlayerMoveScript.PreviousWeaponInput, new GamepadButtonInput(Buttons.LEFT_SHOULDER)),
            PlayerBind("Amulet", InputType.BUTTON, PlayerMoveScript.AmuletInput, new GamepadButtonInput(Buttons.X)),
            PlayerBind("Perks", InputType.BUTTON, PlayerMoveScript.PerksInput, new GamepadButtonInput(Buttons.Y)),
            PlayerBind("Map", InputType.BUTTON, PlayerMoveScript.MapInput, new GamepadButtonInput(Buttons.BACK)),
            PlayerBind("Pause", InputType.BUTTON, PlayerMoveScript.PauseInput, new GamepadButtonInput(Buttons.START))
        };

        public static void Init()
        {
            if (initialized)
            {
                return;
            }
            initialized = true;

            // InputManager.Update passes its Enabled flag to this group each frame, so all of
            // these binds go quiet together while the menus are disabled.
            InputGroup menu = InputManager.Instance.MenuGroup;
            // Each direction gets three inputs under one code, and the group counts the code as
            // down when any one of them is. For example, either the d-pad up button or the up
            // arrow key sets Up.
            Bind(menu, InputManager.MenuInputCodes.Up, Buttons.DPAD_UP, StickDirection.UP, KeyCode.UpArrow);
            Bind(menu, InputManager.MenuInputCodes.Down, Buttons.DPAD_DOWN, StickDirection.DOWN, KeyCode.DownArrow);
            Bind(menu, InputManager.MenuInputCodes.Left, Buttons.DPAD_LEFT, StickDirection.LEFT, KeyCode.LeftArrow);
            Bind(menu, InputManager.MenuInputCodes.Right, Buttons.DPAD_RIGHT, StickDirection.RIGHT, KeyCode.RightArrow);
            // Repeated AddInput calls on the same code give alternatives, not a combination:
            // Interact is down when A, Return or Space is down, and it needs only one of them.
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
            // The left trigger goes to First and the right trigger to Last, mirroring PrevPage and
            // NextPage on the left and right shoulders.
            menu.AddInput((int)InputManager.MenuInputCodes.First, new GamepadTrigger2ButtonInput(Trigger.Left));
            menu.AddInput((int)InputManager.MenuInputCodes.Last, new GamepadTrigger2ButtonInput(Trigger.Right));
        }

        /// <summary>
        /// Registers the d-pad button, the left-stick direction and the arrow key for one menu
        /// direction, all under the same code.
        /// </summary>
        private static void Bind(InputGroup menu, InputManager.MenuInputCodes code, Buttons button, StickDirection direction, KeyCode key)
        {
            menu.AddInput((int)code, new GamepadButtonInput(button));
            menu.AddInput((int)code, new GamepadStickButtonInput(Stick.Left, direction));
            menu.AddInput((int)code, new KeyboardButtonInput(key));
        }

        /// <summary>
        /// Builds one entry of Binds. The Input given here is the default, and Rebind may replace
        /// it later on the same object.
        /// </summary>
        private static GameControllerBinds PlayerBind(string category, InputType type, int code, ButtonInputState input)
        {
            return new GameControllerBinds { Category = category, Type = type, Code = code, Input = input };
        }

        /// <summary>
        /// Binds the action to what the map dialog caught: a trigger, a stick direction or a button
        /// (ERROR, a skipped step, keeps the bind).
        /// </summary>
        public static void Rebind(GameControllerBinds bind, List<Buttons> buttons, List<Trigger> triggers, List<Stick> sticks, List<StickDirection> directions)
        {
            // A trigger takes precedence over a stick, and a stick over a button. If the dialog
            // caught both a trigger and a button, only the trigger is bound. All four lists must
            // be non-null, and only the first entry of each is used.
            if (triggers.Count > 0)
            {
                bind.Input = new GamepadTrigger2ButtonInput(triggers[0]);
            }
            else if (sticks.Count > 0)
            {
                // sticks[0] pairs with directions[0], so directions must hold at least one entry
                // whenever sticks does, or the index fails.
                bind.Input = new GamepadStickButtonInput(sticks[0], directions[0]);
            }
            else if (buttons.Count > 0 && buttons[0] != Buttons.ERROR)
            {
                bind.Input = new GamepadButtonInput(buttons[0]);
            }
        }
    }
}
