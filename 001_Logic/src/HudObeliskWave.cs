/*
 * Drives a slider through obelisk fights in two phases: first obelisk health against its starting
 * value, then, once all obelisks break, the current wave threat against the highest threat seen.
 * Start hides the widget and waits for room fights. Only a fight that is an ObeliskFightScript
 * gets its health, broken and threat events hooked. The slider's sprite and label switch from the
 * obelisk settings to the wave settings between the phases, and any value of zero or less hides
 * the widget.
 */
using UnityEngine;

using System;
using System.Linq;

[RequireComponent(typeof(UISlider))]
[AddComponentMenu("RogueFPS/HUD/Hud Obelisk Wave")]
class HudObeliskWave : MonoBehaviour
{
    UISlider slider;
    UIWidget widget;
    UILabel label;
    int maxWaveHealth;
    int waveHealth;
    public string ObeliskSprite;
    public string WaveSprite;
    public string ObeliskText;
    public string WaveText;

    void Start()
    {
        this.slider = GetComponent<UISlider>();
        this.widget = GetComponent<UIWidget>();
        this.label = GetComponentInChildren<UILabel>();
        this.widget.alpha = 0;
        // A value of 0 takes the hiding branch, so the bar stays invisible until a fight reports
        // health.
        this.UpdateValue(0, 0);

        StageScript.Instance.OnStartRoomFight += OnStartObeliskFight;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;
        StageScript.Instance.OnStartRoomFight -= OnStartObeliskFight;
    }

    private void OnStartObeliskFight(RoomScript room, FightScript fight)
    {
        var obeliskFight = fight as ObeliskFightScript;
        if (obeliskFight == null)
            return;

        obeliskFight.OnObeliskHealthChange += updateObeliskHealthValue;

        // The starting obelisk health is the divisor for the whole obelisk phase.
        this.waveHealth = this.maxWaveHealth = obeliskFight.initialObeliskHealth;
        this.updateObeliskHealthValue(obeliskFight.initialObeliskHealth);

        obeliskFight.OnAllObelisksBroken += wave_OnAllObelisksBroken;
        obeliskFight.OnWaveHealthChange += wave_OnWaveHealthChange;

        var sliderSprite = this.slider.foregroundWidget as UISprite;
        if (sliderSprite != null)
        {
            sliderSprite.spriteName = this.ObeliskSprite;
        }

        if (this.label != null)
        {
            this.label.text = Localization.Get(this.ObeliskText);
        }
    }

    private void wave_OnWaveHealthChange(ObeliskFightScript wave, int waveThreat)
    {
        // Threat updates are ignored until the obelisks are broken.
        if (wave.waveState != ObeliskFightScript.WaveState.ObelisksBroken)
            return;

        // The maximum only grows: threat 40 then 60 sets the maximum to 60, so a later threat of
        // 30 shows 0.5.
        this.maxWaveHealth = Math.Max(this.maxWaveHealth, waveThreat);

        this.UpdateValue(waveThreat, this.maxWaveHealth);
    }

    private void wave_OnAllObelisksBroken(ObeliskFightScript wave)
    {
        // The threat at the moment all obelisks break becomes the maximum, so the wave phase
        // starts with a full bar.
        this.maxWaveHealth = wave.currentWaveThreat;

        var sliderSprite = this.slider.foregroundWidget as UISprite;
        if (sliderSprite != null)
        {
            sliderSprite.spriteName = this.WaveSprite;
        }

        if (this.label != null)
        {
            this.label.text = Localization.Get(this.WaveText);
        }

        this.UpdateValue(wave.currentWaveThreat, this.maxWaveHealth);
    }

    private void updateObeliskHealthValue(float waveHealth)
    {
        this.UpdateValue(waveHealth, this.maxWaveHealth);
    }

    /// <summary>
    /// Fill is value over maximum, clamped to 0..1; for example, 250 of 500 gives 0.5.
    /// </summary>
    public void UpdateValue(int value, int initialWaveHealth)
    {
        if (value > 0)
        {
            this.slider.value = Mathf.Clamp01((float)value / (float)initialWaveHealth);
            this.widget.alpha = 1;
        }
        else
        {
            this.slider.value = 0;
            this.widget.alpha = 0;
        }
    }

    public void UpdateValue(float value, int initialWaveHealth)
    {
        if (value > 0)
        {
            this.slider.value = Mathf.Clamp01(value / initialWaveHealth);
            this.widget.alpha = 1;
        }
        else
        {
            this.slider.value = 0;
            this.widget.alpha = 0;
        }
    }
}
