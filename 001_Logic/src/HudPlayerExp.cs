/*
 * Shows the player's experience as "value/max" text, rewritten on every experience change and
 * unhooked on destroy if the player was found.
 */
using UnityEngine;
using Lorrevia.Utils;

[RequireComponent(typeof(UILabel))]
public class HudPlayerExp : MonoBehaviour {
    UILabel label;
    PlayerLogicScript player;

    void Start () {
        player = StageScript.Instance.PlayerLogic;
        player.Experience.OnValueChange += updateLevel;
        label = GetComponent<UILabel>();
        // The label must be fetched before this first call, because updateLevel writes to it.
        updateLevel(player.Experience.Value);
    }

    void OnDestroy()
    {
        if (player != null)
            player.Experience.OnValueChange -= updateLevel;
    }

    void updateLevel(int value)
    {
        label.text = GameMath.IntToString(value) + "/" + GameMath.IntToString(player.Experience.MaxValue);
    }
}
