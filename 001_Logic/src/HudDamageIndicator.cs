/*
 * Shows which way the player was hit from. Start fills the widget with IndicatorCount copies of
 * the prefab and subscribes to the player's hurt event. Each hit takes the next child in
 * round-robin order, rotates it toward the damage source relative to the player's right vector,
 * and replays its alpha tween from the start.
 */
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudDamageIndicator : MonoBehaviour
{
    public GameObject IndicatorPrefab;
    private PlayerLogicScript player;
    public int IndicatorCount = 3;
    private int index;

    private void player_OnHurt(DamageStruct dStruct)
    {
        // Negating the damage direction on the XZ plane gives the angle pointing back toward the
        // source.
        var enemyDir = GameMath.VectorAngle(new Vector2(-dStruct.DamageDirection.x, -dStruct.DamageDirection.z));
        var playerDir = GameMath.VectorAngle(new Vector2(player.transform.right.x, player.transform.right.z));

        // Wraps on transform.childCount, not IndicatorCount, so every child of this object is in
        // the rotation.
        var indicatorObject = transform.GetChild(index++).gameObject;
        if (index >= transform.childCount)
            index = 0;

        indicatorObject.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg*(enemyDir-playerDir));
        var tween = indicatorObject.GetComponent<TweenAlpha>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    private void Start()
    {
        // Negative counts are clamped to zero, so the loop below adds nothing.
        IndicatorCount = Mathf.Max(IndicatorCount, 0);
        for (var i = 0; IndicatorPrefab != null && i < IndicatorCount; i++ )
        {
            NGUITools.AddChild(gameObject, IndicatorPrefab);
        }
        player = StageScript.Instance.PlayerLogic;
        player.OnHurt += player_OnHurt;
    }

    private void OnDestroy()
    {
        if (StageScript.Instance == null ||
            StageScript.Instance.PlayerLogic == null ||
            StageScript.Instance.PlayerMove == null)
            return;

        if (player != null)
            player.OnHurt -= player_OnHurt;
    }


}
