/*
 * Sways and bobs the weapon in local space. Each frame it smooths the player's relative velocity
 * and sets a bob weight from horizontal speed while the player is grounded. It advances a bob
 * phase at a rate that doubles while sprinting, then writes a figure-eight offset and a roll made
 * of a slow idle sine plus a lean from sideways speed.
 */
using UnityEngine;

public class WeaponBob : MonoBehaviour
{
    public float BobSpeed = 6.0f;
    public float BobAmplitude = 0.04f;
    public float BobRecoverSpeed = 3.0f;

    private float bobAmount = 0.0f;
    private float currentBobAmount = 0.0f;

    private Vector3 storedSpeed;
    private Vector3 storedSpeedLerp;

    private float bobSpeed = 0.0f;
    private float bobSpeedLerp = 0.0f;

    private float time = 0.0f;

    private void Start()
    {

    }

    private void Update()
    {
        // Reset every frame, so the target is 0 whenever the player is airborne, and the bob fades
        // out.
        bobAmount = 0.0f;

        float rotation = Mathf.Sin(Time.timeSinceLevelLoad * 0.4f) * 5.0f;

        storedSpeed = Vector3.SmoothDamp(storedSpeed, StageScript.Instance.PlayerMove.RelativeSpeed, ref storedSpeedLerp, 0.2f);

        if (StageScript.Instance.PlayerMove.IsGrounded)
        {
            // A horizontal speed of 2 or more gives the full bob; for example, a speed of 1 gives
            // a weight of 0.5.
            float lBobAmount = Mathf.Clamp01(Lorrevia.Utils.GameMath._XZ(storedSpeed).magnitude / 2.0f);

            if (lBobAmount > bobAmount)
            {
                bobAmount = lBobAmount;
            }
        }

        // The lean adds up to ±4 degrees; at half the maximum speed sideways it adds 2.
        rotation += Mathf.Clamp(storedSpeed.x / StageScript.Instance.PlayerMove.MaxSpeed, -1.0f, 1.0f) * 4.0f;

        float targetSpeed = BobSpeed * (StageScript.Instance.PlayerMove.Sprinting ? 2 : 1);

        bobSpeed = Mathf.SmoothDamp(bobSpeed, targetSpeed, ref bobSpeedLerp, 0.2f);

        // The phase accumulates instead of using absolute time, so changes in speed do not make
        // the bob jump.
        time += Time.deltaTime * bobSpeed;

        // The x offset runs at half the frequency and twice the amplitude of y, which traces a
        // figure eight.
        float xBob = currentBobAmount * BobAmplitude * 2.0f * Mathf.Sin(time * 0.5f);
        float yBob = currentBobAmount * BobAmplitude * Mathf.Sin(time);

        transform.localPosition = new Vector3(xBob, yBob, 0.0f);
        transform.localEulerAngles = new Vector3(0.0f, 0.0f, rotation);

        // Eases toward the target at BobRecoverSpeed; the offset above has already used the
        // previous frame's value.
        currentBobAmount = Mathf.Lerp(currentBobAmount, bobAmount, Mathf.Clamp01(Time.deltaTime * BobRecoverSpeed));
    }
}
