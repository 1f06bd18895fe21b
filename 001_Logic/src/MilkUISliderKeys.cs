/*
 * Moves a stepped slider by one step for each left or right arrow OnKey message.
 */
using UnityEngine;

public class MilkUISliderKeys : MonoBehaviour
{
    public UISlider slider;

    void OnKey(KeyCode key)
    {
        if (NGUITools.GetActive(this) && NGUITools.GetActive(slider) && slider.numberOfSteps > 1)
        {
            // One step is 1/(numberOfSteps - 1), so 5 steps give 0.25. Sliders with fewer than two
            // steps are left alone.
            if (key == KeyCode.LeftArrow) slider.value -= (1.0f / (slider.numberOfSteps - 1));
            if (key == KeyCode.RightArrow) slider.value += (1.0f / (slider.numberOfSteps - 1));
        }
    }
}
