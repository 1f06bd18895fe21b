/*
 * Shows a blood splat overlay when the player is hurt, including by periodic damage. Each hit
 * records its time, and Update fades the sprite from the widget's initial alpha to zero over
 * SplatDuration seconds.
 */
using Logic;
using Lorrevia.Utils;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class HudBloodSplat : MonoBehaviour
{
    PlayerLogicScript player;
    UISprite sprite;

    [Range(0f, 10f)]
    public float SplatDuration = 1f;

    float opacity = 1f;

    float lastSplatTime;

    void Awake()
    {
        UIWidget w = GetComponent<UIWidget>();
        // The opacity shown at the moment of a hit is the alpha the widget had in the scene.
        opacity = w.alpha;
    }

    void player_OnHurt(DamageStruct dStruct)
    {
        ShowSplat();
    }

    void player_OnPeriodicHurt(float damage)
    {
        ShowSplat();
    }

    void ShowSplat()
    {
        // Hits that arrive while the splat is still visible keep its current orientation.
        if (sprite.alpha <= 0f)
        {
            // Change mirroring if starting the splat
            transform.localScale = new Vector3(GameMath.Random.NextBool() ? 1 : -1, GameMath.Random.NextBool() ? 1 : -1, 1);
        }
        lastSplatTime = Time.time;
        if (particleSystem != null)
        {
            particleSystem.Play();
        }
    }

    void OnEnable()
    {
        lastSplatTime = 0;
    }

    void Start()
    {
        player = StageScript.Instance.PlayerLogic;
        sprite = GetComponent<UISprite>();
        if (sprite == null)
        {
            Debug.Log("UISprite not found!");
            return;
        }


        player.OnHurt += player_OnHurt;
        player.OnPeriodicHurt += player_OnPeriodicHurt;

        // Two durations in the past makes Update's factor at least 2, clamped to 1, so the splat
        // starts fully hidden. For example, (0 + 2) / 1 = 2.
        lastSplatTime = -SplatDuration * 2f;
        sprite.alpha = 0f;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null)
        {
            return;
        }

        if (player != null)
        {
            player.OnHurt -= player_OnHurt;
            player.OnPeriodicHurt -= player_OnPeriodicHurt;
        }
    }

    void Update()
    {
        if (sprite == null) return;
        float alpha = Mathf.Clamp01((Time.time - lastSplatTime) / SplatDuration);
        sprite.alpha = Mathf.Lerp(opacity, 0, alpha);
    }
}
