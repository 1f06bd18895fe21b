/*
 * Drives the room-fight progress bar. Start hides it and subscribes to the stage's room-fight
 * start. OnStartFight then picks a sprite, a label and a set of event handlers for the fight type:
 * obelisk health, wave health plus threat, boss health, or scavenged item fraction. All handlers
 * feed UpdateValue with a value and the shared maxWaveHealth denominator. The obelisk and scavenge
 * fights switch to the wave sprite and text once their first phase ends, and from then on follow
 * wave threat. hideOn0Alpha decides whether an empty bar is hidden or stays on screen.
 */
using System;
using Config;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
class HudFightBar : MonoBehaviour
{
    private UISlider slider;
    private UIWidget widget;
    private UILabel label;
    /// <summary>
    /// Denominator for the bar fraction. The handlers raise it when a larger total appears, so the
    /// fraction never exceeds 1.
    /// </summary>
    private int maxWaveHealth;
    private int waveHealth;

    public string ObeliskSprite;
    public string ScavengeSprite;
    public string WaveSprite;
    public string ObeliskText;
    public string WaveText;
    public string ScavengeText;

    private UISprite sprite;
    /// <summary>
    /// Reset to true for each fight. Only the scavenge fight clears it, so its bar stays visible
    /// while it sits at zero items.
    /// </summary>
    private bool hideOn0Alpha = true;

    private void Start()
    {
        slider = GetComponent<UISlider>();
        sprite = slider.foregroundWidget as UISprite;
        widget = GetComponent<UIWidget>();
        label = GetComponentInChildren<UILabel>();

        widget.alpha = 0;
        // With value 0 UpdateValue takes the empty branch, so the zero maximum is never divided
        // by.
        UpdateValue(0, 0);
        StageScript.Instance.OnStartRoomFight += OnStartFight;
    }

    private void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        StageScript.Instance.OnStartRoomFight -= OnStartFight;
    }

    private void OnStartFight(RoomScript room, FightScript fight)
    {
        hideOn0Alpha = true;
        switch (fight.FightType)
        {
            case FightScript.FightTypes.Obelisk:
            {
                var currentWave = (fight as ObeliskFightScript);
                currentWave.OnObeliskHealthChange += updateObeliskHealthValue;
                // Both fields start at the obelisks' initial health, so the bar opens full.
                waveHealth = maxWaveHealth = currentWave.initialObeliskHealth;
                updateObeliskHealthValue(currentWave.initialObeliskHealth);
                currentWave.OnAllObelisksBroken += wave_OnAllObelisksBroken;
                currentWave.OnWaveHealthChange += wave_OnWaveHealthChange;
                if (sprite != null) sprite.spriteName = ObeliskSprite;
                if (label != null) label.text = Localization.Get(ObeliskText);
                break;
            }
            case FightScript.FightTypes.Wave:
            {
                var currentWave = (fight as WaveScript);
                currentWave.OnWaveHealthChange += updateWaveHealthValue;
                waveHealth = maxWaveHealth = currentWave.initialWaveHealth;
                // Passes waveHealth together with the current threat. updateWaveHealthValue adds
                // them and grows the maximum if needed.
                updateWaveHealthValue(waveHealth, currentWave.currentWaveThreat);
                if (sprite != null) sprite.spriteName = WaveSprite;
                if (label != null) label.text = Localization.Get(WaveText);
                break;
            }
            case FightScript.FightTypes.Boss:
            {
                var currentWave = (fight as BossFightScript);
                // The boss bar is made visible right away, without waiting for a positive value
                // through UpdateValue.
                waveHealth = maxWaveHealth = currentWave.Boss.MaxHealth;
                currentWave.Boss.OnHealthChange += boss_OnHealthChange;
                currentWave.Boss.OnDie += boss_OnDie;
                label.text = Localization.Get("Enemy" + currentWave.Boss.Id);
                UpdateValue(waveHealth, maxWaveHealth);
                widget.alpha = 1;
                break;
            }
            case FightScript.FightTypes.Scavenge:
            {
                var currentWave = (fight as ScavengeItemsScript);
                // Scavenge progress is shown as a fraction from 0 to 1, so the maximum is fixed at
                // 1 until all items are picked up.
                waveHealth = 0;
                maxWaveHealth = 1;
                currentWave.OnItemCountChange += scavenge_OnItemCountChange;
                currentWave.OnAllItemsPickedUp += scavenge_OnAllItemsPickedUp;
                currentWave.OnWaveHealthChange += scavenge_OnWaveHealthChange;
                hideOn0Alpha = false;
                UpdateValue(waveHealth, maxWaveHealth);
                if (sprite != null) sprite.spriteName = ScavengeSprite;
                if (label != null) label.text = Localization.Get(ScavengeText);
                break;
            }
        }
    }

    private void scavenge_OnAllItemsPickedUp(ScavengeItemsScript obj)
    {
        hideOn0Alpha = true;
        // Once all items are picked up, the maximum becomes the current threat, so the bar
        // switches to the wave display at full.
        maxWaveHealth = obj.currentWaveThreat;
        var sprite = slider.foregroundWidget as UISprite;
        if (sprite != null) sprite.spriteName = WaveSprite;
        if (label != null) label.text = Localization.Get(WaveText);
        UpdateValue(obj.currentWaveThreat, maxWaveHealth);
    }

    private void scavenge_OnItemCountChange(float obj)
    {
        // The item-count value is used as a fraction of 1, for example 0.5 fills half the bar.
        UpdateValue(obj, 1);
    }

    private void scavenge_OnWaveHealthChange(ScavengeItemsScript wave, int waveThreat)
    {
        // Threat changes before all items are picked up are ignored, so they cannot overwrite the
        // item progress.
        if (wave.waveState != ScavengeItemsScript.WaveState.ItemsPickedUp)
            return;
        // For example, with maximum 10 and threat 12 the maximum becomes 12 and the bar reads full
        // instead of over.
        maxWaveHealth = Math.Max(maxWaveHealth, waveThreat);
        UpdateValue(waveThreat, maxWaveHealth);
    }

    private void boss_OnDie(EnemyBehaviour arg1, bool arg2)
    {
        widget.alpha = 0;
    }

    private void boss_OnHealthChange(float obj)
    {
        // The maximum is read again from the current boss, so a boss whose MaxHealth changes keeps
        // a correct fraction.
        var bossFight = StageScript.Instance.CurrentWave as BossFightScript;
        if (bossFight != null && bossFight.Boss != null)
        {
            maxWaveHealth = bossFight.Boss.MaxHealth;
        }
        UpdateValue(obj, maxWaveHealth);
    }

    private void updateWaveHealthValue(int waveHealth, int waveThreat)
    {
        // Negative wave health counts as zero. For example, health -3 with threat 5 gives 5, and
        // health 4 with threat 5 gives 9.
        var total = Math.Max(0, waveHealth) + waveThreat;
        if (total > maxWaveHealth)
        {
            maxWaveHealth = total;
        }
        UpdateValue(total, maxWaveHealth);
    }

    private void wave_OnWaveHealthChange(ObeliskFightScript wave, int waveThreat)
    {
        // Only counts after the obelisks are broken. Before that the bar tracks obelisk health
        // through updateObeliskHealthValue.
        if (wave.waveState != ObeliskFightScript.WaveState.ObelisksBroken)
            return;

        maxWaveHealth = Math.Max(maxWaveHealth, waveThreat);
        UpdateValue(waveThreat, maxWaveHealth);
    }
    
    private void wave_OnAllObelisksBroken(ObeliskFightScript wave)
    {
        // The remaining threat when the last obelisk breaks becomes the new maximum, so the wave
        // phase starts full.
        maxWaveHealth = wave.currentWaveThreat;
        var sprite = slider.foregroundWidget as UISprite;
        if (sprite != null) sprite.spriteName = WaveSprite;
        if (label != null) label.text = Localization.Get(WaveText);
        UpdateValue(wave.currentWaveThreat, maxWaveHealth);
    }

    private void updateObeliskHealthValue(float waveHealth)
    {
        UpdateValue(waveHealth, maxWaveHealth);
    }

    /// <summary>
    /// A positive value sets the fraction, for example 30 of 40 gives 0.75, and shows the bar.
    /// Float division by a zero maximum gives infinity, which Clamp01 turns into 1. A value of zero
    /// or less empties the bar and hides it unless hideOn0Alpha is false.
    /// </summary>
    public void UpdateValue(float value, int initialWaveHealth)
    {
        if (value > 0)
        {
            slider.value = Mathf.Clamp01(value / initialWaveHealth);
            widget.alpha = 1;
        }
        else
        {
            slider.value = 0;
            if (hideOn0Alpha)
                widget.alpha = 0;
            else
                widget.alpha = 1;
        }
    }
}
