using UnityEngine;

// Attach this to a UILabel to make a frame rate counter.
[RequireComponent(typeof(UILabel))]
class MilkUIFPSCounter : MonoBehaviour
{
    UILabel label;

    private float begin;
    private int fps;

    void Start()
    {
        label = GetComponent<UILabel>();
        begin = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Counts Update calls over each window of at least one second of unscaled time. The label
    /// stays unchanged until the first window ends.
    /// </summary>
    void Update()
    {
        float current = Time.realtimeSinceStartup;
        ++fps;

        if(current >= begin + 1)
        {
            begin = current;
            label.text = fps.ToString();
            fps = 0;
        }
    }
}
