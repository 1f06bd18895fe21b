/*
 * A pooled effect built from the particle systems, audio, light and projector on the object and
 * its children, played as one unit with a shared lifetime. Awake works out that lifetime and
 * records starting values, and Play restarts everything. Update turns elapsed time into a 0..1
 * progress that fades audio volume, light color and projector alpha in and out. It can also
 * disable other scripts, and at 1 it ends the effect by calling Destroy() and/or deactivating the
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Lorrevia/ParticleGroup")]
public class ParticleGroup : PooledObject
{
    public bool PlayOnEnable = true;
    public bool AutoDestroy = true;
    public bool AutoDisable = false;

    [Range(0.0f, 1.0f)]
    public float DisableScriptsAt = 1.0f;

    protected List<ParticleSystem> particleList;

    /// <summary>
    /// Lifetime in seconds used to normalize progress. It starts at 0.1, so the division in Update
    /// never uses zero.
    /// </summary>
    private float maxDuration = 0.1f;

    /// <summary>
    /// Set once progress passes DisableScriptsAt; Play clears it and re-enables the scripts.
    /// </summary>
    private bool scriptsDisabled = false;

    protected Light mainLight;
    protected Projector mainProjector;

    protected Color mainLightStartColor;
    protected float mainProjectorStartAlpha;

    private float startTime;
    private float progress;

    /// <summary>
    /// Volume read from the AudioSource in Awake; fades scale from this value, not from the current
    /// volume.
    /// </summary>
    protected float BaseVolume;

    public float StartTime
    {
        get { return startTime; }
    }

    public float Progress
    {
        get { return progress; }
    }
    public override void Awake()
    {
        particleList = new List<ParticleSystem>(4);

        if (particleSystem != null)
        {
            particleList.Add(particleSystem);
        }

        particleList.AddRange(GetComponentsInChildren<ParticleSystem>(false));

        if (particleList.Count > 0)
        {
            foreach (ParticleSystem particle in particleList)
            {
                if (particle.emissionRate > 0)
                {
                    // Emitting systems need an extra startLifetime so their last particles can
                    // die. Delay 0.2, duration 1 and lifetime 0.5 give 1.7 seconds.
                    maxDuration = Mathf.Max(maxDuration, particle.startDelay + particle.duration + particle.startLifetime);
                }
                else
                {
                    maxDuration = Mathf.Max(maxDuration, particle.startDelay + particle.duration);
                }
            }
        }

        if (audio != null && audio.clip != null)
        {
            BaseVolume = audio.volume;

            if (!audio.loop)
            {
                // Looping clips are left out of the lifetime, since they have no natural end.
                maxDuration = Mathf.Max(maxDuration, audio.clip.length);
            }
        }

        mainLight = GetComponentInChildren<Light>();
        if (mainLight != null)
        {
            mainLightStartColor = mainLight.color;
        }

        mainProjector = GetComponentInChildren<Projector>();
        if (mainProjector != null)
        {
            // The projector gets its own material copy, so alpha changes do not reach the shared
            // material.
            Material projectorDuplicate = new Material(mainProjector.material);
            mainProjector.material = projectorDuplicate;
            mainProjectorStartAlpha = mainProjector.material.color.a;
        }
    }

    public virtual void OnEnable()
    {
        if (PlayOnEnable)
        {
            if (particleList != null && particleList.Count > 0)
            {
                foreach (ParticleSystem particle in particleList)
                {
                    // Stopping first makes a reused pooled object restart its systems rather than
                    // continue them.
                    particle.Stop();
                }
            }

            Play(transform.position);
        }
    }

    public void Burst()
    {
        if (particleList != null && particleList.Count > 0)
        {
            foreach (ParticleSystem particle in particleList)
            {
                particle.Play();
            }
        }
    }

    public virtual void Play(Vector3 position)
    {
        progress = 0.0f;
        // Progress is measured with Time.time, so it follows the game's time scale.
        startTime = Time.time;

        transform.position = position;

        Burst();

        if (scriptsDisabled)
        {
            scriptsDisabled = false;

            MonoBehaviour[] scripts = GetComponentsInChildren<MonoBehaviour>();

            foreach (MonoBehaviour script in scripts)
            {
                if (script != this)
                {
                    // Undoes what Update did on crossing DisableScriptsAt; this component itself
                    // is never touched.
                    script.enabled = true;
                }
            }
        }

        if (audio != null)
        {
            // A random pitch between 0.9 and 1.1 makes repeated plays sound different.
            audio.pitch = Random.Range(0.9f, 1.1f);
            audio.Play();
        }
    }

    protected float GetStandardFade()
    {
        // Ramps in over the first 10% and out over the last 10%. Progress 0.05 gives 0.5, 0.95
        // gives 0.5, and anything from 0.1 to 0.9 gives 1.
        if (progress < 0.1f)
        {
            return Mathf.Clamp01(progress * 10.0f);
        }
        if (progress > 0.9f)
        {
            return Mathf.Clamp01(1.0f - (progress - 0.9f) * 10.0f);
        }

        return 1.0f;
    }

    protected virtual void updateLight()
    {
        float fade = GetStandardFade();

        // Only RGB is scaled; the three-argument Color constructor sets alpha to 1.
        mainLight.color = new Color(mainLightStartColor.r * fade, mainLightStartColor.g * fade, mainLightStartColor.b * fade);
    }

    protected virtual void updateProjector()
    {
        float fade = GetStandardFade();
        // Keeps the current RGB and scales only alpha, starting from the value recorded in Awake.
        mainProjector.material.color = new Color(mainProjector.material.color.r, mainProjector.material.color.g,
                                                 mainProjector.material.color.b, mainProjectorStartAlpha * fade);
    }

    protected virtual void updateAudio()
    {
        audio.volume = GetStandardFade() * BaseVolume;
    }

    public override void Update()
    {
        // For example, 0.85 s into a 1.7 s effect gives a progress of 0.5.
        progress = Mathf.Clamp01((Time.time - startTime) / maxDuration);

        // A DisableScriptsAt of 1 turns this off. Otherwise the other scripts in the hierarchy are
        // disabled once per play.
        if (!scriptsDisabled && DisableScriptsAt < 1.0f && Progress >= DisableScriptsAt)
        {
            scriptsDisabled = true;

            MonoBehaviour[] scripts = GetComponentsInChildren<MonoBehaviour>();

            foreach (MonoBehaviour script in scripts)
            {
                if (script != this)
                {
                    script.enabled = false;
                }
            }
        }

        // Volume follows the same fade curve, looping clips included.
        if (audio != null)
        {
            updateAudio();
        }

        if (mainLight != null)
        {
            updateLight();
        }

        if (mainProjector != null)
        {
            updateProjector();
        }

        if (progress >= 1.0f)
        {
            if (AutoDestroy)
            {
                // This parameterless Destroy() is the inherited method, not Object.Destroy.
                Destroy();
            }
            // Both flags may be set, in which case Destroy() runs first and the object is then
            // deactivated.
            if (AutoDisable)
            {
                gameObject.SetActive(false);
            }

        }
    }
}
