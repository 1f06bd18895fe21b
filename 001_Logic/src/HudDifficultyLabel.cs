/*
 * Builds the HUD mode label once on Start. It joins the localized "Mode" word with the localized
 * name of the stage's difficulty.
 */
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HudDifficultyLabel : MonoBehaviour
{
    private void Start()
    {
        var label = GetComponent<UILabel>();
        var text = Localization.Get("Mode") + " ";

        // A difficulty with no case here leaves the text as just the "Mode " prefix.
        switch (StageScript.Instance.Difficulty)
        {
            case GameDifficulty.Easy:
                text += Localization.Get("DIFFICULTY_EASY");
                break;
            case GameDifficulty.Endless:
                text += Localization.Get("DIFFICULTY_ENDLESS");
                break;
            case GameDifficulty.DailyChallenge:
                text += Localization.Get("DIFFICULTY_DAILYCHALLENGE");
                break;
            case GameDifficulty.Normal:
                text += Localization.Get("DIFFICULTY_NORMAL");
                break;
            case GameDifficulty.Hard:
                text += Localization.Get("DIFFICULTY_HARD");
                break;
        }

        label.text = text;
    }
}
