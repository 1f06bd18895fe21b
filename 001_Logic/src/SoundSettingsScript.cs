/*
 * Binds the sound and music sliders to the volume settings. Awake finds each slider under the
 * child whose name ends with the configured tag and hooks its change event. Start loads the
 * current volumes into the sliders. Back writes them back, saves the config, applies the sound
 * volume to the audio listener and pops the panel.
 */
using UnityEngine;
using Lorrevia.Utils;

public class SoundSettingsScript : MonoBehaviour
{
    public string SoundSliderTag;
    public string MusicSliderTag;

    UISlider soundSlider;
    UISlider musicSlider;

    void Awake()
    {
        soundSlider = SceneUtils.GetChildWithSuffix(gameObject, SoundSliderTag)
            .GetComponentInChildren<UISlider>();
        EventDelegate.Add(soundSlider.onChange, SoundChange);

        musicSlider = SceneUtils.GetChildWithSuffix(gameObject, MusicSliderTag)
            .GetComponentInChildren<UISlider>();
        EventDelegate.Add(musicSlider.onChange, MusicChange);
    }

    void SoundChange()
    {
        Config.GameConfig.SoundConfig.SoundVolume = soundSlider.value;
    }

    void MusicChange()
    {
        Config.GameConfig.SoundConfig.MusicVolume = musicSlider.value;
    }

    void Start()
    {
        soundSlider.value = Config.GameConfig.SoundVolume;
        musicSlider.value = Config.GameConfig.MusicVolume;
    }

    /// <summary>
    /// Slider values are copied once more right before the config is saved, so the saved volumes
    /// match the sliders.
    /// </summary>
    public void BackButtonClick()
    {
        Config.GameConfig.SoundConfig.SoundVolume = soundSlider.value;
        Config.GameConfig.SoundConfig.MusicVolume = musicSlider.value;

        Config.GameConfig.SaveConfig();

        AudioListener.volume = Config.GameConfig.SoundVolume;

        PanelManager.Instance.Pop();
    }
}
