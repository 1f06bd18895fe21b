/*
 * Turns left and right arrow OnKey messages into SelectPrev and SelectNext calls on a selector,
 * falling back to the selector on the same GameObject.
 */
using UnityEngine;

public class MilkUISelectorKeys : MonoBehaviour
{
    public MilkUISelector selector;

    void Start()
    {
        if (selector == null)
        {
            selector = GetComponent<MilkUISelector>();
        }
    }

    void OnKey(KeyCode key)
    {
        // Keys are ignored unless both this component and the selector are active.
        if (NGUITools.GetActive(this) && NGUITools.GetActive(selector))
        {
            if (key == KeyCode.LeftArrow) selector.SelectPrev();
            if (key == KeyCode.RightArrow) selector.SelectNext();
        }
    }
}
