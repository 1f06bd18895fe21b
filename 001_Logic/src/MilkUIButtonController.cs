/*
 * Drives a menu's selection from controller input and maps menu input codes to on-screen buttons.
 * The current selection is kept here and mirrored into UICamera.selectedObject through
 * SetSelection, which also raises OnSelectionChange. Direction input, from the stick or a scroll,
 * becomes an arrow-key OnKey message sent to the selected object. Start resolves each ButtonData
 * to a UIButton and selects the key flagged startsSelected. Update then sends OnPress or OnClick
 * to those buttons when their input codes fire.
 */
using System;
using Lorrevia;
using Lorrevia.Input;
using Lorrevia.Utils;
using UnityEngine;
using System.Collections.Generic;

public class MilkUIButtonController : MonoBehaviour
{
    private GameObject mCurrentSelection;

    public List<ButtonData> ButtonActions;

    public event Action<GameObject, GameObject> OnSelectionChange;

    public GameObject CurrentSelection {
        get { return mCurrentSelection; }
    }

    public enum ScrollDirection
    { 
        None,
        Horizontal,
        Vertical
    }

    public ScrollDirection ForceScroll = ScrollDirection.None;

    void OnEnable()
    {
        // Restores NGUI's selection to the remembered object when the menu is re-enabled, so the
        // menu resumes on the same highlight.
        if (mCurrentSelection != null)
        {
            UICamera.selectedObject = mCurrentSelection;
        }
    }

    public GameObject selectedObject
    {
        get
        {
            return mCurrentSelection;
        }
        set
        {
            SetSelection(value);
        }
    }

    protected void SetSelection(GameObject go)
    {
        // Reselecting the same object does nothing, so OnSelectionChange fires only on real
        // changes. The first call passes null as the previous object.
        if (mCurrentSelection != go)
        {
            GameObject last = mCurrentSelection;
            mCurrentSelection = go;

            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = go;

            if (OnSelectionChange != null) OnSelectionChange.Invoke(last, mCurrentSelection);
        }
    }
    
    /// <summary>
    /// Links one menu input code to the first UIButton under the controller whose name's last
    /// suffix equals ButtonTag. Button stays null when none matches, and Update then skips the
    /// entry.
    /// </summary>
    [Serializable]
    public class ButtonData
    {
        private UIButton button;
        public InputManager.MenuInputCodes InputCode = InputManager.MenuInputCodes.Interact;
        public string ButtonTag = string.Empty;
        public bool OnRelease;

        public ButtonData(InputManager.MenuInputCodes inputCode, string buttonTag)
        {
            InputCode = inputCode;
            ButtonTag = buttonTag;
        }

        public void Init(GameObject parent)
        {
            // The true argument includes inactive buttons, so a button hidden at Start can still
            // be bound and fires once it becomes active.
            var buttons = parent.GetComponentsInChildren<UIButton>(true);
            foreach (var button in buttons)
            {
                if (button.gameObject.name.GetLastSuffix() == ButtonTag)
                {
                    this.button = button;
                    return;
                }
            }
        }

        public UIButton Button
        {
            get { return button; }
        }
    }

    public void onScroll(GameObject go, float delta)
    {
    }
    
    void Start()
    {
        foreach (var button in ButtonActions)
        {
            button.Init(gameObject);
        }

        var buttons = this.GetComponentsInChildren<MilkUIButtonKeys>();
        foreach (var key in buttons)
        {
            // Every flagged key is selected in turn, so when several carry startsSelected the last
            // one found wins.
            if (key.startsSelected)
            {
                this.SetSelection(key.gameObject);
            }
        }
    }
    
    public void OnScroll(float delta)
    {
        if (delta > 0)
        {
            MoveSelection(false);
        }
        else if (delta < 0)
        {
            MoveSelection(true);
        }
    }

    public void MoveSelection(bool NextItem)
    {
        if (mCurrentSelection != null)
        {
            var selectionKeys = this.mCurrentSelection.GetComponent<MilkUIButtonKeys>();
            if (selectionKeys != null)
            {
                // Next prefers down over right, and previous prefers up over left. ForceScroll
                // Horizontal skips the vertical links and Vertical skips the horizontal ones, so
                // an item whose only link is on the blocked axis does not move.
                if (NextItem)
                {
                    if (selectionKeys.selectOnDown != null && ForceScroll != ScrollDirection.Horizontal)
                    {
                        MoveSelection(StickDirection.DOWN);
                    }
                    else if (selectionKeys.selectOnRight != null && ForceScroll != ScrollDirection.Vertical)
                    {
                        MoveSelection(StickDirection.RIGHT);
                    }
                }
                else
                { 
                    if (selectionKeys.selectOnUp != null && ForceScroll != ScrollDirection.Horizontal)
                    {
                        MoveSelection(StickDirection.UP);
                    }
                    else if (selectionKeys.selectOnLeft != null && ForceScroll != ScrollDirection.Vertical)
                    {
                        MoveSelection(StickDirection.LEFT);
                    }
                }
            }
        }
    }

    public void MoveSelection(StickDirection dir)
    {
        // Only sends an arrow-key OnKey message to the selected object; mCurrentSelection itself
        // changes only when SetSelection runs.
        if (mCurrentSelection != null)
        {
            int vertical = 0;
            int horizontal = 0;
            switch (dir)
            {
                case StickDirection.UP:
                    vertical++;
                    break;
                case StickDirection.DOWN:
                    vertical--;
                    break;
                case StickDirection.LEFT:
                    horizontal--;
                    break;
                case StickDirection.RIGHT:
                    horizontal++;
                    break;
            }

            if (vertical != 0)
            {
                // DontRequireReceiver means a selection without an OnKey handler raises no error.
                // A direction outside the four cases leaves both counters at zero and sends
                // nothing.
                mCurrentSelection.SendMessage("OnKey", (vertical <= 0) ? KeyCode.DownArrow : KeyCode.UpArrow, SendMessageOptions.DontRequireReceiver);
            }

            if (horizontal != 0)
            {
                mCurrentSelection.SendMessage("OnKey", (horizontal <= 0) ? KeyCode.LeftArrow : KeyCode.RightArrow, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void Update()
    {
        // The else-if chain handles at most one direction per frame, in the order up, down, right,
        // left.
        if (InputManager.MenuUpRepeat())
        {
            MoveSelection(StickDirection.UP);
        }
        else if (InputManager.MenuDownRepeat())
        {
            MoveSelection(StickDirection.DOWN);
        }
        else if (InputManager.MenuRightRepeat())
        {
            MoveSelection(StickDirection.RIGHT);
        }
        else if (InputManager.MenuLeftRepeat())
        {
            MoveSelection(StickDirection.LEFT);
        }
        
        foreach (var button in ButtonActions)
        {
            if (button.Button != null && button.Button.gameObject.activeInHierarchy)
            {
                // OnRelease entries send OnPress while the code reads as pressed and click only on
                // release; the others click as soon as it reads as pressed.
                if (button.OnRelease)
                {
                    if (InputManager.Instance.MenuGroup.IsPressed((int)button.InputCode))
                    {
                        try
                        {
                            button.Button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                        }
                        catch (Exception e)
                        {
                            // Exceptions from a receiver are logged so the remaining button
                            // entries still run this frame.
                            Debug.LogException(e);
                        }
                    }
                    else if (InputManager.Instance.MenuGroup.IsReleased((int)button.InputCode))
                    {
                        try
                        {
                            button.Button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                else if (InputManager.Instance.MenuGroup.IsPressed((int)button.InputCode))
                {
                    try
                    {
                        button.Button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }

}
