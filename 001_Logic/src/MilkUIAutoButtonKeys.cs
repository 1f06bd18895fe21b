/*
 * Builds keyboard and controller navigation for a group of child buttons. Awake collects and sorts
 * the buttons, gives each a MilkUIButtonKeys component and marks the first as the starting
 * selection. Start then links each key to its previous and next neighbour in that order, choosing
 * the axis from their positions, with Loop joining the two ends. RebindKeys repeats the whole pass
 * at runtime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Lorrevia.Utils;

[AddComponentMenu("NGUI/Interaction/Milk Auto Button Keys")]
public class MilkUIAutoButtonKeys : MonoBehaviour {
    public bool Loop = true;
    public bool Sort = true;
    public bool SelectOnHover = false;

    private List<MilkUIButtonKeys> buttonKeys;

    private void Awake()
    {
        BindKeys();
    }

    void Start()
    {
        AssignRelations();
    }

    private void AssignRelations()
    {
        if (buttonKeys == null || buttonKeys.Count <= 0) return;

        for (var i = 0; i < buttonKeys.Count; i++)
        {
            var current = buttonKeys[i];
            // All four links are cleared first, so a side with no neighbour, such as the first
            // button's up when Loop is off, stays null.
            current.selectOnDown = current.selectOnUp = current.selectOnLeft = current.selectOnRight = null;

            var upIndex = i - 1;
            if (upIndex < 0) {
                // With Loop on, the first button wraps to the last, and a lone button gets itself
                // as both neighbours.
                upIndex = Loop ? buttonKeys.Count - 1 : - 1;
            }

            var downIndex = i + 1;
            if (downIndex >= buttonKeys.Count) {
                downIndex = Loop ? 0 : - 1;
            }

            var upButton = upIndex >= 0 ? buttonKeys[upIndex] : null;
            var downButton = downIndex >= 0 ? buttonKeys[downIndex] : null;

            if (upButton != null)
            {
                var dist = current.transform.position - upButton.transform.position;
                // The larger absolute axis picks the link: a button at (100, 0) whose previous
                // neighbour is at (0, 0) has dx 100 over dy 0, so that neighbour becomes
                // selectOnLeft.
                if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                {
                    current.selectOnLeft = upButton;
                }
                else
                {
                    current.selectOnUp = upButton; 
                }
            }

            if (downButton != null)
            {
                var dist = current.transform.position - downButton.transform.position;
                if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                {
                    current.selectOnRight = downButton;
                }
                else
                {
                    current.selectOnDown = downButton;
                }
            }
        }
    }

    public void RebindKeys()
    {
        ClearKeys();
        BindKeys();
        AssignRelations();
    }

    private void ClearKeys()
    {
        var keys = GetComponentsInChildren<MilkUIButtonKeys>();
        if (keys != null) {
        foreach (var key in keys)
            {
                // DestroyImmediate removes the components at once, so the BindKeys call that
                // follows finds none and rebuilds from the direct children that have a UIWidget.
                DestroyImmediate(key);
            }
        }
    }

    private void BindKeys()
    {
        var buttons = new List<Transform>();

        var customButtonKeys = GetComponentsInChildren<MilkUIButtonKeys>();
        // Existing MilkUIButtonKeys at any depth, including this object, take precedence. Only
        // when there are none are the active direct children with a UIWidget used.
        if (customButtonKeys != null && customButtonKeys.Length > 0)
        {
            foreach (var customKeys in customButtonKeys)
            {
                buttons.Add(customKeys.transform);
            }
        }
        else
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                var childTransform = transform.GetChild(i);
                var childObject = childTransform.gameObject;

                if (childObject != null && childTransform.gameObject.activeInHierarchy && childObject.GetComponent<UIWidget>() != null)
                {
                    buttons.Add(childTransform);
                }
            }
        }
        
        if (buttons.Count > 0)
        {
            buttons.Sort(UIGridSort.CustomSort);

            buttonKeys = new List<MilkUIButtonKeys>(buttons.Count);
            foreach (var child in buttons)
            {
                var childbuttonKeys = child.gameObject.GetComponent<MilkUIButtonKeys>();
                if (childbuttonKeys == null)
                {
                    childbuttonKeys = child.gameObject.AddComponent<MilkUIButtonKeys>();
                    childbuttonKeys.SelectOnHover = SelectOnHover;
                }
                buttonKeys.Add(childbuttonKeys);
            }

            if (buttonKeys.Count > 0)
            {
                buttonKeys[0].startsSelected = true;
            }
        }
    }
}
