/*
 * Polls the repeating menu left/right inputs each frame and forwards them as OnKey messages to
 * every component on the selector's GameObject. A handler there, such as MilkUISelectorKeys, can
 * act on them.
 */
using Lorrevia.Input;
using UnityEngine;

class MilkUISelectorKeys2 : MonoBehaviour
{
    public MilkUISelector selector;

    void Update()
    {
        if (InputManager.MenuLeftRepeat())
        {
            selector.SendMessage("OnKey", KeyCode.LeftArrow, SendMessageOptions.DontRequireReceiver);
        }

        if (InputManager.MenuRightRepeat())
        {
            selector.SendMessage("OnKey", KeyCode.RightArrow, SendMessageOptions.DontRequireReceiver);
        }
    }
}
