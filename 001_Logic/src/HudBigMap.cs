/*
 * Sets the map title to the localized theme name for the current level and difficulty. The
 * subtitle shows "Level" with a one-based number, so level index 2 shows as 3.
 */
using UnityEngine;
using Logic;
using Lorrevia;
using Lorrevia.Utils;

public class HudBigMap : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel SubtitleLabel;

    void Start()
    {
        TitleLabel.text = Localization.Get(Parsing.GetThemeText(GameGlobals.GetLevelTheme(StageScript.Instance.CurrentLevel, StageScript.Instance.Difficulty)));
        SubtitleLabel.text = Localization.Get("Level") + " " + GameMath.IntToString(StageScript.Instance.CurrentLevel + 1);
    }
}
