/*
 * Moves a reveal camera: Start fixes a look-at point at the camera's starting position, and each
 * frame the camera is placed 15 units back along its starting forward direction, rising from 3
 * below that point to 3 above it over 12 seconds.
 */
using UnityEngine;

internal class ShowSecretCameraScript : MonoBehaviour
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

        if (forward.magnitude <= 0.1f)
        {
            // A stored direction of length 0.1 or less would place the camera on the point itself,
            // so world forward is used instead.
            forward = Vector3.forward;
        }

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

        float h = Mathf.Clamp01((t - 2.0f) / 1.0f);

        float T = t / 12.0f;

        // Mathf.Lerp clamps T, so at t = 6 s the height is 0, and after 12 s it stays at 3.
        float height = Mathf.Lerp(-3.0f, 3.0f, T);

        transform.position = lab.point - forward * 15.0f + new Vector3(0.0f, height, 0.0f);
    }
}
