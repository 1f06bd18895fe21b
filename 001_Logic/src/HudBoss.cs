/*
 * Shows a boss health bar. When a room fight starts and it is a boss fight, the component
 * subscribes to the boss's health and death events, sets the label to the boss's localized name
 * and reveals the widget. Health changes then update the slider, and death hides the widget again.
 */
using Logic;
using UnityEngine;

[RequireComponent(typeof(UISlider))]
class HudBoss : MonoBehaviour
{
    int maxBossHealth;

    float bossHealth;
    UISlider slider;
    UIWidget widget;
    UILabel label;

    void Start()
    {
        StageScript.Instance.OnStartRoomFight += OnStartRoomBossFight;
        slider = GetComponent<UISlider>();
        widget = GetComponent<UIWidget>();
        label = GetComponentInChildren<UILabel>();
        widget.alpha = 0;
    }

    void OnStartRoomBossFight(RoomScript room, FightScript fight)
    {

        BossFightScript boss = fight as BossFightScript;
        if (boss == null) return;
        bossHealth = maxBossHealth = boss.Boss.MaxHealth;
        boss.Boss.OnHealthChange += boss_OnHealthChange;
        boss.Boss.OnDie += boss_OnDie;
        label.text = Localization.Get("Enemy" + boss.Boss.Id);
        updateValue(bossHealth);
        widget.alpha = 1;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null)
        {
            return;
        }

        StageScript.Instance.OnStartRoomFight -= OnStartRoomBossFight;
    }

    void boss_OnDie(EnemyBehaviour arg1, bool arg2)
    {
        widget.alpha = 0;
    }

    void boss_OnHealthChange(float obj)
    {
        updateValue(obj);
    }

    void updateValue(float value)
    {
        // The maximum is re-read from the current wave's boss on each update, so a change to
        // MaxHealth rescales the bar. For example, 300 of 1200 gives 0.25.
        var wave = StageScript.Instance.CurrentWave as BossFightScript;
        if (wave != null && wave.Boss != null)
        {
            maxBossHealth = wave.Boss.MaxHealth;
        }
        bossHealth = value;
        slider.value = Mathf.Clamp01(value / maxBossHealth);

    }
}
