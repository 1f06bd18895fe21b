/*
 * Overrides NGUI's keyboard and controller pass so that menus respond to the game's InputManager
 * as well as to keys. Submit keys become press and release events on the selected object, and menu
 * directions become arrow-key OnKey notifications. Tab is forwarded, and either cancel key arrives
 * as Escape. Each of these switches the control scheme to Controller.
 */
using UnityEngine;
using Lorrevia.Input;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MilkUICamera : UICamera
{
    /// <summary>
    /// Update the input.
    /// </summary>
    override public void ProcessOthers ()
    {
        currentTouchID = -100;
        currentTouch = controller;
        
        // inputHasFocus is true only while the selection is a UIInput text field.
        inputHasFocus = (selectedObject != null && selectedObject.GetComponent<UIInput>() != null);
        
        bool submitPressed = false;
        bool submitReleased = false;

        if (submitKey0 != KeyCode.None && Input.GetKeyDown(submitKey0)) { currentKey = submitKey0; submitPressed = true; }
        if (submitKey1 != KeyCode.None && Input.GetKeyDown(submitKey1)) { currentKey = submitKey1; submitPressed = true; }
        
        if (submitKey0 != KeyCode.None && Input.GetKeyUp(submitKey0)) { currentKey = submitKey0; submitReleased = true; }
        if (submitKey1 != KeyCode.None && Input.GetKeyUp(submitKey1)) { currentKey = submitKey1; submitReleased = true; }

        if (submitPressed || submitReleased)
        {
            currentScheme = ControlScheme.Controller;
            // The controller touch is aimed at the selected object for ProcessTouch, and its last
            // target is cleared afterwards. A key pressed and released in one frame passes both
            // flags together.
            currentTouch.last = currentTouch.current;
            currentTouch.current = selectedObject;
            ProcessTouch(submitPressed, submitReleased);
            currentTouch.last = null;
        }

        // Opposite directions cancel: up and down in the same frame give 1 - 1 = 0, so no vertical
        // key is sent.
        int vertical = 0;
        int horizontal = 0;
        if (InputManager.MenuUpRepeat())
        {
            vertical++;
        }
        if (InputManager.MenuDownRepeat())
        {
            vertical--;
        }
        if (InputManager.MenuRightRepeat())
        {
            horizontal++;
        }
        if (InputManager.MenuLeftRepeat())
        {
            horizontal--;
        }

        if (vertical != 0)
        {
            currentScheme = ControlScheme.Controller;
            Notify(selectedObject, "OnKey", vertical > 0 ? KeyCode.UpArrow: KeyCode.DownArrow);
        }

        if (horizontal != 0)
        {
            currentScheme = ControlScheme.Controller;
            Notify(selectedObject, "OnKey", horizontal > 0 ? KeyCode.RightArrow: KeyCode.LeftArrow);
        }
        if (useKeyboard && Input.GetKeyDown(KeyCode.Tab))
        {
            currentKey = KeyCode.Tab;
            currentScheme = ControlScheme.Controller;
            Notify(selectedObject, "OnKey", KeyCode.Tab);
        }
        if (cancelKey0 != KeyCode.None && Input.GetKeyDown(cancelKey0))
        {
            currentKey = cancelKey0;
            currentScheme = ControlScheme.Controller;
            Notify(selectedObject, "OnKey", KeyCode.Escape);
        }
        if (cancelKey1 != KeyCode.None && Input.GetKeyDown(cancelKey1))
        {
            currentKey = cancelKey1;
            currentScheme = ControlScheme.Controller;
            Notify(selectedObject, "OnKey", KeyCode.Escape);
        }

        // Touch and key state are cleared so they do not carry past this pass.
        currentTouch = null;
        currentKey = KeyCode.None;
    }
}
