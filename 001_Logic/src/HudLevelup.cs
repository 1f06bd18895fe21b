/*
 * Plays the level-up banner whenever the player's level value changes. Awake caches the label and
 * widget, and Start subscribes to the level's change event and zeroes the widget alpha. OnEnable
 * poses the "Levelup" clip at its first frame. Each level change plays the optional sound, sets
 * the label text and plays the animation.
 */
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudLevelup : MonoBehaviour
{
    public GameObject ValueLabel;
    public AudioClip LevelUpSound;

    private UILabel value;
    private UIWidget widget;

    private void Awake()
    {
        value = ValueLabel.GetComponent<UILabel>();
        widget = GetComponent<UIWidget>();
    }

    private void Start()
    {
        StageScript.Instance.PlayerLogic.Level.OnValueChange += Level_OnValueChange;
        widget.alpha = 0;
    }

    private void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        StageScript.Instance.PlayerLogic.Level.OnValueChange -= Level_OnValueChange;
    }

    private void OnEnable()
    {
        // Rewinding and sampling with the state briefly enabled applies the clip's first frame
        // without leaving it playing.
        animation.Rewind();
        animation["Levelup"].enabled = true;
        animation.Sample();
        animation["Levelup"].enabled = false;
    }

    private void Level_OnValueChange(int obj)
    {
        if (LevelUpSound != null)
        {
            NGUITools.PlaySound(LevelUpSound);
        }
        // One is added before display, so a level value of 0 shows as "Level 1".
        value.text = Localization.Get("Level") + " " + GameMath.IntToString(obj + 1);
        animation.Play();
    }
}
