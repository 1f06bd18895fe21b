/*
 * Moves a camera 15 units back from a look-at point fixed at its starting position, along its
 * starting forward direction, and raises it from 0 to 2 units over 5 seconds.
 */
using UnityEngine;

internal class ShowShrineCameraScript : MonoBehaviour
{
    private LookAtPointBehaviour lab;

    private Vector3 forward;

    private float startAngle;

    private float endAngle;

    private float startTime;

    private void Start()
    {
        lab = gameObject.AddComponent<LookAtPointBehaviour>();
        lab.point = transform.position;
        forward = transform.forward;

        startTime = Time.time;

        UpdatePosition();
    }

    private void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        float t = Time.time - startTime;

        float T = t / 5.0f;

        // Mathf.Lerp clamps T, so the height is 1 at 2.5 s and holds at 2 after 5 s.
        float height = Mathf.Lerp(0.0f, 2.0f, T);

        transform.position = lab.point - forward * 15.0f + new Vector3(0.0f, height, 0.0f);
    }
}
