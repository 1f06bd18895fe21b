/*
 * Destroys the tips object when tips are off in the config, or from level 1 onward, so tips appear
 * only below level 1.
 */
using UnityEngine;

class HudGameTips : MonoBehaviour
{
    private void Awake()
    {
        if (!Config.GameConfig.GameConfigSection.ShowTips)
        {
            Destroy(gameObject);
            return;
        }

        if (StageScript.Instance.CurrentLevel >= 1)
            Destroy(gameObject);
    }
}
