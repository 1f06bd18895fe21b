using UnityEngine;

namespace Lorrevia.Game
{
    /// <summary>
    /// A gamer signed in on this console. MainGamepad is the pad the gamer plays with, null until
    /// chosen.
    /// </summary>
    public interface ISignedInGamer : IGamer
    {
        PlayerIndex PlayerIndex { get; }

        GamepadIndex? MainGamepad { get; }

        void SetMainGamepad(GamepadIndex gamepad);

        void ClearMainGamepad();

        Texture GetTexture();
    }
}
