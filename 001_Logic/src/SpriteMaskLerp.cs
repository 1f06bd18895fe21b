/*
 * Animates the _MaskValue float on this sprite's material from StartValue to EndValue over
 * LerpTime seconds, after waiting LerpStartDelay seconds of real time, then disables itself.
 */
using UnityEngine;

[RequireComponent(typeof (SpriteRenderer))]
public class SpriteMaskLerp : MonoBehaviour
{
    public enum TransitionType
    {
        Linear,
        EaseIn,
        EaseOut,
    }

    public float StartValue;
    public float EndValue = 1.0f;
    public float LerpTime = 2.0f;
    public float LerpStartDelay = 0.5f;
    public TransitionType transition = TransitionType.EaseOut;

    private Material mat;
    private int maskValue;
    private float startTime;

    private void Awake()
    {
        // Reading .material gives this renderer its own material instance, so other sprites that
        // share the material are unaffected.
        mat = GetComponent<SpriteRenderer>().material;
        maskValue = Shader.PropertyToID("_MaskValue");
    }

    private void Start()
    {
        // Real time is used, so the animation still runs when Time.timeScale is 0.
        startTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        float t = Time.realtimeSinceStartup - startTime;
        float v = Mathf.Clamp01((t - LerpStartDelay) / LerpTime);

        if (transition == TransitionType.EaseIn)
        {
            // EaseIn squares the progress and EaseOut takes its square root; at v = 0.25 these
            // give 0.0625 and 0.5.
            v *= v;
        }
        else if (transition == TransitionType.EaseOut)
        {
            v = Mathf.Sqrt(v);
        }

        mat.SetFloat(maskValue, Mathf.Lerp(StartValue, EndValue, v));

        // The end value has already been written this frame, because v is clamped to 1 here.
        if (t > LerpStartDelay + LerpTime)
        {
            enabled = false;
        }
    }
}
