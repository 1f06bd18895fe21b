/*
 * Forwards this object's scroll deltas to the MilkUIButtonController found by
 * NGUITools.FindInParents: positive moves to the previous item, negative to the next, and nothing
 * happens if none is found.
 */
using UnityEngine;

public class MilkUIButtonControllerScroll : MonoBehaviour {

    private MilkUIButtonController controller;

    void Start()
    {
        controller = NGUITools.FindInParents<MilkUIButtonController>(gameObject);
    }

    void OnScroll(float delta)
    {
        if (controller == null)
        {
            return;
        }

        if (delta > 0)
        {
            controller.MoveSelection(false);
        }
        else if (delta < 0)
        {
            controller.MoveSelection(true);
        }
    }
}
