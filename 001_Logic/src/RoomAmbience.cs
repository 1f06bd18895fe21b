/*
 * Blends the stage's fog, ambient light, camera background, sky tint, sun colour and a looping
 * sound toward a room's own lighting settings while the player is inside the room's trigger
 * volume, and back again after the player leaves. Awake resolves the preset into the public
 * fields. Start captures the level's lighting from StageScript as the baseline, finds the sun and
 * sky objects, and adds a trigger collider and an AudioSource when they are missing. The trigger
 * callbacks only set roomActive; Update then moves lerpValue up or down at 1/FadeTime per second,
 * and updateAmbience writes the blended values each frame until the fade-out reaches zero.
 */
using UnityEngine;
using Lorrevia;
using Lorrevia.Utils;

public class RoomAmbience : MonoBehaviour
{
    /// <summary>
    /// The first five values are indices into the table built in GetPreset, so Lava is 0 and
    /// WaterMist is 4; Custom lies past the end of that table, and ApplyPreset never looks it up.
    /// </summary>
    public enum RoomAmbiencePreset
    {
        Lava,
        DustHeavy,
        Greenhouse,
        Water,
        WaterMist,
        Custom,
    }

    /// <summary>
    /// One preset row holds a light settings asset, the flags for fog and ambient blending and for
    /// sun and sky blending, and a sound path under Sounds/, or null for no sound.
    /// </summary>
    private struct RoomAmbiencePresetData
    {
        public StageLightingSettings LightSettings;
        public bool EnableAmbience;
        public bool EnableLight;
        public string Sound;

        public RoomAmbiencePresetData(StageLightingSettings lightSettings, bool enableAmbience, bool enableLight, string sound)
        {
            this.LightSettings = lightSettings;
            this.EnableAmbience = enableAmbience;
            this.EnableLight = enableLight;
            this.Sound = sound;
        }
    }

    /// <summary>
    /// Seconds for a full fade between level and room lighting; Start turns this into the
    /// per-second rate fadeTimeMul.
    /// </summary>
    private const float FadeTime = 1.5f;

    public RoomAmbiencePreset Preset = RoomAmbiencePreset.Custom;
    public StageLightingSettings LightSettings;
    public bool EnableAmbience = true;
    public AudioClip AmbientSound;
    public bool EnableLightConditions = false;
    public bool EnableChildren = true;

    /// <summary>
    /// Level lighting read from StageScript in Start; it is the 0 end of every blend, and
    /// LightSettings is the 1 end.
    /// </summary>
    private StageLightingSettings BackupLightSettings;
    private GameObject clouds;
    private GameObject skybox;
    private Light sunlight;
    private Light sunlightWeapon;
    private bool roomActive;
    /// <summary>
    /// Equals 1 / FadeTime, so with 1.5 s a frame of 0.1 s moves lerpValue by about 0.067.
    /// </summary>
    private float fadeTimeMul;
    /// <summary>
    /// Blend weight, where 0 is level lighting and 1 is room lighting; updateAmbience clamps it to
    /// 0..1.
    /// </summary>
    private float lerpValue;
    /// <summary>
    /// Static, so it is shared by every instance and the Resources loads run only on the first
    /// GetPreset call.
    /// </summary>
    private static RoomAmbiencePresetData[] _presets;

    private static RoomAmbiencePresetData GetPreset(RoomAmbiencePreset preset)
    {
        if (_presets == null)
        {
            _presets = new RoomAmbiencePresetData[]
            {
                new RoomAmbiencePresetData(Resources.Load<StageLightingSettings>("LightSettings/Lava"), true, true, "Ambience/AmbienceLava"),
                new RoomAmbiencePresetData(Resources.Load<StageLightingSettings>("LightSettings/DustHeavy"), true, true, null),
                new RoomAmbiencePresetData(Resources.Load<StageLightingSettings>("LightSettings/Greenhouse"), true, true, null),
                new RoomAmbiencePresetData(Resources.Load<StageLightingSettings>("LightSettings/Water"), false, false, "Ambience/AmbienceWater"),
                new RoomAmbiencePresetData(Resources.Load<StageLightingSettings>("LightSettings/WaterMist"), true, true, "Ambience/AmbienceWater"),
            };
        }

        return _presets[(int)preset];
    }
    protected void ApplyPreset(RoomAmbiencePreset preset)
    {
        if (preset != RoomAmbiencePreset.Custom)
        {
            // Copies the preset over the inspector values, so a preset overrides anything set by
            // hand.
            var data = GetPreset(preset);

            LightSettings = data.LightSettings;
            EnableAmbience = data.EnableAmbience;
            EnableLightConditions = data.EnableLight;

            // A preset with no sound clears AmbientSound, even if a clip was assigned in the
            // inspector.
            if (data.Sound != null)
            {
                AmbientSound = Resources.Load<AudioClip>("Sounds/" + data.Sound);
            }
            else
            {
                AmbientSound = null;
            }
        }

        // This only logs a warning; the flags stay on.
        if (EnableAmbience || EnableLightConditions)
        {
            if (LightSettings == null)
            {
                Debug.LogWarning("Using custom ambience but no light settings defined!");
            }
        }
    }
    /// <summary>
    /// Shader property ID for _Tint, looked up once for all instances; -1 means it has not been
    /// looked up yet.
    /// </summary>
    private static int TintHash = -1;
    private void Awake()
    {
        if (TintHash == -1)
        {
            TintHash = Shader.PropertyToID("_Tint");
        }

        // Runs in Awake so the preset fields are settled before Start reads EnableLightConditions
        // and AmbientSound.
        ApplyPreset(Preset);
    }

    public void ForceExitAmbience()
    {
        // Disabling the trigger stops any further enter events, and setting lerpValue to 1 makes
        // Update run a full fade-out from room lighting, starting on the next frame.
        roomActive = false;

        if (collider != null)
        {
            collider.enabled = false;
        }

        lerpValue = 1.0f;
    }

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.tag != "Player")
        {
            return;
        }

        // The sound starts at once, but updateAmbience sets its volume from lerpValue, so it fades
        // in together with the lighting.
        if (audio != null)
        {
            audio.Play();
        }

        roomActive = true;

        if (EnableChildren)
        {
            enableChildren(true);
        }
    }

    /// <summary>
    /// Toggles every MonoBehaviour on each child and on the child's descendants; components on this
    /// object itself are not touched, so this script stays enabled.
    /// </summary>
    private void enableChildren(bool enabled)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            var scripts = transform.GetChild(i).gameObject.GetComponentsInChildren<MonoBehaviour>();

            if (scripts != null && scripts.Length > 0)
            {
                for (int j = 0; j < scripts.Length; ++j)
                {
                    scripts[j].enabled = enabled;
                }
            }
        }
    }

    private void OnTriggerExit(Collider obj)
    {
        if (obj.tag != "Player")
        {
            return;
        }

        // Only clears the flag; Update then fades lerpValue down and stops the sound when it
        // reaches 0.
        roomActive = false;

        if (EnableChildren)
        {
            enableChildren(false);
        }
    }

    private void OnDisable()
    {
        // Drops straight to 0 with no fade and without calling updateAmbience, so the render
        // settings keep the values written last.
        lerpValue = 0.0f;
        roomActive = false;

        if (EnableChildren)
        {
            enableChildren(false);
        }

        if (audio != null)
        {
            audio.Stop();
        }
    }

    private void Start()
    {
        // Returning here leaves fadeTimeMul at 0 and adds no collider or AudioSource.
        if (StageScript.Instance == null)
        {
            return;
        }

        fadeTimeMul = 1.0f / FadeTime;

        BackupLightSettings = StageScript.Instance.LevelLightSettings;

        if (EnableLightConditions)
        {
            // These objects are found by child name under the StageScript object and are needed
            // whenever EnableLightConditions is on.
            sunlight = StageScript.Instance.transform.FindChild("Sunlight").GetComponent<Light>();
            sunlightWeapon = StageScript.Instance.transform.FindChild("SunlightWeapons").GetComponent<Light>();
            clouds = StageScript.Instance.transform.FindChild("SkyboxItems").FindChild("Clouds").gameObject;
            skybox = StageScript.Instance.transform.FindChild("SkyboxItems").FindChild("SkyboxMesh").gameObject;
        }

        // Resets this object to the parent's origin, so the box collider added below sits at the
        // centre of the room parent.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        if (EnableAmbience || EnableChildren || AmbientSound != null)
        {
            // A collider that already exists is kept as it is; a trigger box is added only when
            // there is none.
            if (collider == null)
            {
                var col = gameObject.AddComponent<BoxCollider>();
                col.isTrigger = true;

                RoomDefinitionScript room = (transform.parent.GetComponent(typeof(RoomDefinitionScript))) as RoomDefinitionScript;

                if (room == null)
                {
                    // Without a RoomDefinitionScript on the parent, a 40 x 40 x 40 cube is used.
                    col.size = new Vector3(40.0f, 40.0f, 40.0f);
                }
                else
                {
                    // Worked example: RoomSizeI.x = 2 gives 40*2 + 24*1 + 9.6 = 113.6, and x = 1
                    // gives 49.6; RoomSizeI.y feeds z in the same way, and the height stays 40.
                    float x = 40.0f * room.RoomSizeI.x + 24f * (room.RoomSizeI.x - 1) + 9.6f;
                    float z = 40.0f * room.RoomSizeI.y + 24f * (room.RoomSizeI.y - 1) + 9.6f;

                    col.size = new Vector3(x, 40.0f, z);
                }
                
            }
        }

        // An AudioSource that already exists keeps its own clip and loop settings; a looping one
        // is added only when there is none.
        if (audio == null && AmbientSound != null)
        {
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = AmbientSound;
            audioSource.loop = true;
        }

        if (audio != null)
        {
            // Playback then starts only from OnTriggerEnter.
            audio.playOnAwake = false;
        }

        if (EnableChildren)
        {
            // Children stay disabled until the player enters.
            enableChildren(false);
        }
    }

    private void updateAmbience()
    {
        // Writing the clamped value back keeps lerpValue from climbing past 1 while the room stays
        // active, so a fade-out always starts from at most 1.
        lerpValue = Mathf.Clamp01(lerpValue);

        if (EnableAmbience)
        {
            var cam = StageScript.Instance.PlayerMove.cameraObject.camera;

            Color color = Color.Lerp(BackupLightSettings.FogColor, LightSettings.FogColor, lerpValue);
            UnityEngine.RenderSettings.fogColor = color;
            cam.backgroundColor = color;

            UnityEngine.RenderSettings.ambientLight = Color.Lerp(BackupLightSettings.AmbientLight, LightSettings.AmbientLight, lerpValue);
            UnityEngine.RenderSettings.fogDensity = Mathf.Lerp(BackupLightSettings.FogDensity, LightSettings.FogDensity, lerpValue);
        }

        if (EnableLightConditions)
        {
            clouds.renderer.material.SetColor(TintHash, Color.Lerp(BackupLightSettings.SkyColor, LightSettings.SkyColor, lerpValue));
            // The skybox mesh is tinted with the fog colour, while only the clouds use SkyColor.
            skybox.renderer.material.SetColor(TintHash, Color.Lerp(BackupLightSettings.FogColor, LightSettings.FogColor, lerpValue));

            float colorSpaceMultiplier = 1.0f;

            if (QualitySettings.activeColorSpace == ColorSpace.Gamma)
            {
                // In gamma colour space the sun colour is halved; for example, a blended (1, 0.8,
                // 0.6) becomes (0.5, 0.4, 0.3).
                colorSpaceMultiplier = 0.5f;
            }

            var light = sunlight;
            Color lightColor = Color.Lerp(BackupLightSettings.SunLight, LightSettings.SunLight, lerpValue) * colorSpaceMultiplier;

            sunlightWeapon.color = lightColor;
            light.color = lightColor;
        }

        if (audio != null)
        {
            // The volume equals the blend weight, so the sound follows the fade, and it is muted
            // while the stage is paused.
            audio.volume = StageScript.Instance.IsPaused ? 0.0f : lerpValue;
        }

    }

    private void Update()
    {
        // While the room is active, lerpValue rises each frame; after the player leaves it falls,
        // and the last call clamps it to exactly 0 and writes the level lighting, after which
        // updateAmbience is no longer called.
        if (roomActive)
        {
            lerpValue += fadeTimeMul * Time.deltaTime;
            updateAmbience();
        }
        else if (lerpValue > 0.0f)
        {
            lerpValue -= fadeTimeMul * Time.deltaTime;

            // Until this point the sound keeps playing at a falling volume.
            if (lerpValue <= 0.0f && audio != null)
            {
                audio.Stop();
            }

            updateAmbience();
        }
    }

}
