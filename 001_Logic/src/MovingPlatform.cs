/*
 * Moves an object back and forth between two local positions with a symmetric ease-in-out,
 * advancing a private clock in FixedUpdate. GoToBeginning and GoToEnd reset that clock, and
 * UpdatePlatform can also be called directly with any time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MovingPlatform : MonoBehaviour
{
    public Vector3 From;
    public Vector3 To;
    public float Interval;
    public float TimeOffset;

    [Range(1.0f, 10.0f)]
    public float Power;

    private float elapsed;

    private void Awake()
    {
        transform.localPosition = From;
        // Starting the clock at -TimeOffset shifts this platform's phase relative to others that
        // share the same Interval.
        elapsed = -TimeOffset;
    }

    public void GoToBeginning()
    {
        transform.localPosition = From;
        elapsed = -TimeOffset;
    }

    public void GoToEnd()
    {
        transform.localPosition = To;
        elapsed = Interval - TimeOffset;
    }

    private void FixedUpdate()
    {
        elapsed += Time.fixedDeltaTime;
        UpdatePlatform(elapsed);
    }

    public void UpdatePlatform(float time)
    {
        // PingPong rises from 0 to Interval and back, so one full round trip takes 2 * Interval.
        float smooth = Mathf.PingPong(time, Interval);
        smooth /= Interval; // between 0 and 1 
        // apply power easing:
        if (smooth <= 0.5f)
        {
            // Power eases each half. With Power 2, 0.25 maps to 0.125 and 0.75 maps to 0.875, and
            // both branches give 0.5 at the midpoint.
            smooth = Mathf.Pow(2 * smooth, Power) * 0.5f;
        }
        else
        {
            smooth = 1 - Mathf.Pow(1 - 2 * (smooth - 0.5f), Power) * 0.5f;
        }

        transform.localPosition = Vector3.Lerp(From, To, smooth);
    }

}
