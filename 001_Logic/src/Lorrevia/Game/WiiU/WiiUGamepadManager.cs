/*
 * Reads the console's single GamePad into the button, trigger and stick arrays it is given, and
 * passes vibration on to it. Init installs it as GamepadManager.Instance. Read fills data only for
 * pad 0 and reports false for any other pad or when the GamePad is disconnected. ZL and ZR are
 * read as digital buttons.
 */
using Lorrevia.Input;
using Lorrevia.Input.Controller;
using UnityEngine;

namespace Lorrevia.Game.WiiU
{
    /// <summary>
    /// The console's driver: pad 0 is the GamePad; ZL and ZR are its triggers.
    /// </summary>
    public class WiiUGamepadManager : GamepadManager
    {
        public static void Init()
        {
            // Replaces any manager installed earlier.
            Instance = new WiiUGamepadManager();
        }

        public override int PadCount
        {
            get { return 1; }
        }

        public override bool Read(int pad, bool[] buttons, float[] triggers, Vector2[] sticks)
        {
            if (pad != 0 || !WiiUGamePad.Connected)
            {
                // Returns before writing anything, so the arrays keep their previous contents.
                return false;
            }
            buttons[(int)Buttons.A] = WiiUGamePad.GetButton(GamePadButton.A);
            buttons[(int)Buttons.B] = WiiUGamePad.GetButton(GamePadButton.B);
            buttons[(int)Buttons.X] = WiiUGamePad.GetButton(GamePadButton.X);
            buttons[(int)Buttons.Y] = WiiUGamePad.GetButton(GamePadButton.Y);
            buttons[(int)Buttons.LEFT_SHOULDER] = WiiUGamePad.GetButton(GamePadButton.L);
            buttons[(int)Buttons.RIGHT_SHOULDER] = WiiUGamePad.GetButton(GamePadButton.R);
            buttons[(int)Buttons.START] = WiiUGamePad.GetButton(GamePadButton.Plus);
            buttons[(int)Buttons.BACK] = WiiUGamePad.GetButton(GamePadButton.Minus);
            buttons[(int)Buttons.DPAD_UP] = WiiUGamePad.GetButton(GamePadButton.Up);
            buttons[(int)Buttons.DPAD_DOWN] = WiiUGamePad.GetButton(GamePadButton.Down);
            buttons[(int)Buttons.DPAD_LEFT] = WiiUGamePad.GetButton(GamePadButton.Left);
            buttons[(int)Buttons.DPAD_RIGHT] = WiiUGamePad.GetButton(GamePadButton.Right);
            buttons[(int)Buttons.LEFT_STICK] = WiiUGamePad.GetButton(GamePadButton.StickL);
            buttons[(int)Buttons.RIGHT_STICK] = WiiUGamePad.GetButton(GamePadButton.StickR);
            // The triggers read as buttons: held gives 1f, released gives 0f, never a value in
            // between.
            triggers[(int)Trigger.Left] = WiiUGamePad.GetButton(GamePadButton.ZL) ? 1f : 0f;
            triggers[(int)Trigger.Right] = WiiUGamePad.GetButton(GamePadButton.ZR) ? 1f : 0f;
            sticks[(int)Stick.Left] = WiiUGamePad.LeftStick;
            sticks[(int)Stick.Right] = WiiUGamePad.RightStick;
            return true;
        }

        public override void Vibrate(int pad, float seconds)
        {
            // Any other pad number is ignored.
            if (pad == 0)
            {
                WiiUGamePad.Vibrate(seconds);
            }
        }
    }
}
