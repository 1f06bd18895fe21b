/*
 * Plays random thunder with a lightning flash, but only on the final level for the current
 * difficulty. A coroutine waits a random gap, then picks a clip with random pan and pitch, plays
 * it after a short delay, fires an optional particle system and records startTime. Update uses the
 * time since that record to ease the sun intensity from 10, the bloom threshold from 0 and the
 * bloom intensity from triple back to the values captured in Start, over LerpTime seconds.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ThunderScript : MonoBehaviour
{
    /// <summary>
    /// Delay between the flash, which starts at startTime, and the start of the thunder sound.
    /// </summary>
    private const float ThunderDelay = 0.5f;

    public AudioClip[] Clips;
    public Light Sunlight;
    public Bloom BloomScript;

    public float LerpTime = 1.0f;

    public float MinRandomTime = 5.0f;
    public float MaxRandomTime = 20.0f;

    /// <summary>
    /// Baseline values captured in Start; Update returns to them at the end of each flash.
    /// </summary>
    private float bloomThreshold;

    private float bloomIntensity;

    private float startTime;

    private float sunlightIntensity;

    void Start()
    {
        if (Sunlight != null)
        {
            sunlightIntensity = Sunlight.intensity;
        }

        if (BloomScript != null)
        {
            this.bloomThreshold = BloomScript.bloomThreshhold;
            this.bloomIntensity = BloomScript.bloomIntensity;
        }

        // Makes the random range valid: a negative minimum becomes 0, and the maximum is raised to
        // at least the minimum.
        MinRandomTime = Mathf.Max(0.0f, MinRandomTime);
        MaxRandomTime = Mathf.Max(MaxRandomTime, MinRandomTime);

        // On any other level the object is deactivated before the coroutine can start.
        if (StageScript.Instance.CurrentLevel != GameGlobals.FinalLevel(StageScript.Instance.Difficulty))
        {
            gameObject.SetActive(false);
            return;
        }

        StartCoroutine(Lightning());
    }

    private IEnumerator Lightning()
    {
        audio.clip = Lorrevia.Utils.GameMath.Random.PickOne(Clips);

        while (true)
        {
            // The wait covers the clip's length, its 0.5 s play delay and another 0.5 s, plus the
            // random gap; for example, a 3 s clip and a 10 s gap give 14 s.
            yield return new WaitForSeconds(audio.clip.length + ThunderDelay + 0.5f + Lorrevia.Utils.GameMath.Random.NextFloat(MinRandomTime, MaxRandomTime));

            audio.clip = Lorrevia.Utils.GameMath.Random.PickOne(Clips);

            if (audio.clip.channels > 1)
            {
                // The pan is randomised only for clips with more than one channel.
                audio.pan = Lorrevia.Utils.GameMath.Random.NextFloat(-0.7f, 0.7f);
            }
            
            audio.pitch = Lorrevia.Utils.GameMath.Random.NextFloat(1.0f, 1.2f);
            audio.PlayDelayed(ThunderDelay);

            if (particleSystem != null)
            {
                particleSystem.Play();
            }

            // Updating startTime is what starts the flash in Update.
            startTime = Time.time;
        }
    }

    void Update()
    {
        // v goes from 0 to 1 over LerpTime after each strike; with LerpTime 1 and 0.5 s elapsed,
        // the sun intensity is Lerp(10, base, 0.5).
        float v = Mathf.Clamp01((Time.time - startTime) / LerpTime);

        if (Sunlight != null)
        {
            Sunlight.intensity = Mathf.Lerp(10.0f, sunlightIntensity, v);
        }

        if (BloomScript != null)
        {
            BloomScript.bloomThreshhold = Mathf.Lerp(0.0f, bloomThreshold, v);
            BloomScript.bloomIntensity = Mathf.Lerp(bloomIntensity * 3.0f, bloomIntensity, v);
        }
    }
}
