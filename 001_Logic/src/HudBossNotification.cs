/*
 * Plays a title animation naming the boss and giving its description when a boss fight starts. The
 * subscription is made in Awake. OnEnable rewinds and samples the animation's first frame, so the
 * widget starts in its initial pose.
 */
using UnityEngine;
using Logic;

[RequireComponent(typeof(UIWidget))]
public class HudBossNotification : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel SubtitleLabel;

    UIWidget widget;

    void Awake()
    {
        widget = GetComponent<UIWidget>();
        StageScript.Instance.OnStartRoomFight += Instance_OnStartRoomBossFight;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null)
        {
            return;
        }

        StageScript.Instance.OnStartRoomFight -= Instance_OnStartRoomBossFight;
    }

    void Instance_OnStartRoomBossFight(RoomScript arg1, FightScript arg2)
    {
        BossFightScript boss = arg2 as BossFightScript;
        if (boss == null) return;
        TitleLabel.text = Localization.Get("Enemy" + boss.Boss.Id);
        SubtitleLabel.text = Localization.Get("Enemy" + boss.Boss.Id + "Desc");
        animation.Play();
    }

    void Start()
    {
        widget.alpha = 0f;
    }

    void OnEnable()
    {
        animation.Rewind();
        // Enabling the clip only for Sample applies its first frame; disabling it afterwards
        // leaves it stopped.
        animation["BossTextNotification"].enabled = true;
        animation.Sample();
        animation["BossTextNotification"].enabled = false;
    }
}
