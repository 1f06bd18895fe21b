/*
 * Cycles a label through a list of option strings. Presses on two arrow widgets, clicks on this
 * object, or outside SelectPrev/SelectNext calls drive it. currentOption is the only state, and
 * every change refreshes the label through UpdateOption. SelectPrev and SelectNext also send
 * OnInteract and run onChangeSelection, but only when the index really changed. Start must run
 * before the arrows respond, because it attaches their press and select handlers.
 */
using System;
using System.Collections.Generic;
using Lorrevia.Utils;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Milk UI Selector")]
public class MilkUISelector : MonoBehaviour
{
    public List<string> Options;

    public UIWidget left;
    public UIWidget right;
    public UILabel label;

    public bool SelectNextOnClick = false;
    public bool Loop = true;
    public bool ShowArrowsOnConsole = true;

    /// <summary>
    /// Index into Options. It can fall outside the list's range, either after CurrentOptionIndex is
    /// set directly or as -1 after UpdateValues on an empty list. In that case CurrentOption
    /// returns null and the label is left as it is.
    /// </summary>
    private int currentOption = 0;

    public List<EventDelegate> onChangeSelection = new List<EventDelegate>();

    public string CurrentOption
    {
        get
        {
            if (currentOption >= 0 && currentOption < Options.Count)
            {
                return Options[currentOption];
            } 

            return null;
        }
    }

    public int CurrentOptionIndex
    {
        get { return currentOption; }
        // Stores the value unchecked and refreshes the label, without sending OnInteract or
        // running onChangeSelection.
        set
        {
            currentOption = value;
            UpdateOption();
        }
    }

    protected void Start()
    {
        if (left != null)
        {
            UIEventListener listenerLeft = UIEventListener.Get(left.gameObject);
            listenerLeft.onPress += OnPressLeft;
            // Both arrows share one select handler that passes the selection on, so an arrow never
            // keeps the UI selection itself.
            listenerLeft.onSelect += OnArrowSelected;
            if (!ShowArrowsOnConsole)
            {
                // Hidden arrows are only made transparent; their listeners stay attached.
                left.alpha = 0;
            }
        }

        if (right != null)
        {
            UIEventListener listenerRight = UIEventListener.Get(right.gameObject);
            listenerRight.onPress += OnPressRight;
            listenerRight.onSelect += OnArrowSelected;
            if (!ShowArrowsOnConsole)
            {
                right.alpha = 0;
            }
        }
    }

    void OnArrowSelected(GameObject go, bool isSelected)
    {
        // Selection moves to this object when it has MilkUIButtonKeys. Otherwise it moves to the
        // nearest MilkUIButtonController up the hierarchy, and if there is none it is cleared.
        if (isSelected)
        {
            if (GetComponent<MilkUIButtonKeys>() != null)
            {
                UICamera.selectedObject = gameObject;
            }
            else
            {
                MilkUIButtonController parent = SceneUtils.GetComponentInParent<MilkUIButtonController>(gameObject);
                if (parent != null)
                {
                    UICamera.selectedObject = parent.gameObject;
                }
                else
                {
                    UICamera.selectedObject = null;
                }
            }
        }
    }

    public void UpdateValues()
    {
        // Call after editing Options: an index of 5 on a 3-item list becomes 2. With an empty
        // list, Clamp(0, 0, -1) yields -1.
        currentOption = Mathf.Clamp(currentOption, 0, Options.Count - 1);
        UpdateOption();
    }

    protected void OnPressLeft(GameObject go, bool isPressed)
    {
        // Only the press-down edge steps the selection; the release call is ignored.
        if (!isPressed)
        {
            return;
        }

        if (Options.Count > 0)
        {
            SelectPrev();
        }
    }

    public void SelectPrev()
    {
        int newOption;
        if (!Loop)
        {
            // Without Loop the index stops at the ends, so stepping back from 0 yields 0 and
            // nothing fires.
            newOption = Mathf.Clamp(currentOption - 1, 0, Options.Count - 1);
        }
        else
        {
            // Adding Count keeps the left operand non-negative, since C# % keeps the sign of the
            // dividend. With 3 options, (0 - 1 + 3) % 3 = 2 wraps to the last item.
            newOption = (currentOption - 1 + Options.Count) % Options.Count;
        }

        // With a single option and Loop on, (0 + 1) % 1 = 0 equals the current index, so no events
        // fire.
        if (currentOption != newOption)
        {
            currentOption = newOption;
            UpdateOption();
            // OnInteract goes to the components on this GameObject and needs no receiver. It is
            // sent before the onChangeSelection listeners run.
            SendMessage("OnInteract", SendMessageOptions.DontRequireReceiver);
            EventDelegate.Execute(onChangeSelection);
        }
    }

    protected void OnPressRight(GameObject go, bool isPressed)
    {
        if (!isPressed)
        {
            return;
        }

        if (Options.Count > 0)
        {
            SelectNext();
        }
    }

    public void SelectNext()
    {
        int newOption;
        if (!Loop)
        {
            newOption = Mathf.Clamp(currentOption + 1, 0, Options.Count - 1);
        }
        else
        {
            newOption = (currentOption + 1) % Options.Count;
        }

        if (currentOption != newOption)
        {
            currentOption = newOption;
            UpdateOption();
            SendMessage("OnInteract", SendMessageOptions.DontRequireReceiver);
            EventDelegate.Execute(onChangeSelection);
        }
    }

    private void UpdateOption()
    {
        if (label != null && currentOption >= 0 && currentOption < Options.Count)
        {
            label.text = CurrentOption;
        }
    }

    void OnClick()
    {
        // Unity messages also reach disabled components, hence the explicit enabled check.
        if (enabled == false || !SelectNextOnClick)
        {
            return;
        }

        SelectNext();
    }
}
