/*
 * Stores the sound and music volumes as float parameters under a Sound section, starting from
 * values the caller passes in. Apply sets only the audio listener's volume from SoundVolume.
 * MusicVolume is kept for other code to read.
 */
using UnityEngine;

namespace Lorrevia.GameUtils.Config
{
    /// <summary>
    /// Volumes from 0 to 1. Applying sets the listener to the sound volume; music players read
    /// MusicVolume themselves.
    /// </summary>
    public class SoundConfigSection : ConfigSection
    {
        public SoundConfigSection(float soundVolume, float musicVolume)
            : base("Sound")
        {
            AddItem(ConfigParameter.CreateFloatParameter("SoundVolume", soundVolume));
            AddItem(ConfigParameter.CreateFloatParameter("MusicVolume", musicVolume));
        }

        public float SoundVolume
        {
            get { return GetItem<float>("SoundVolume").Value; }
            set { GetItem<float>("SoundVolume").Value = value; }
        }

        public float MusicVolume
        {
            get { return GetItem<float>("MusicVolume").Value; }
            set { GetItem<float>("MusicVolume").Value = value; }
        }

        public override void Apply()
        {
            // The stored value is passed on unchanged, with no clamping to 0–1 here.
            AudioListener.volume = SoundVolume;
        }
    }
}
