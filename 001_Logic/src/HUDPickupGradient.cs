/*
 * Flashes a sprite on each pickup: the handler records the pickup time, and Update fades the alpha
 * from its starting value to zero over 0.2 seconds.
 */
using Logic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class HUDPickupGradient : MonoBehaviour
{
    public const float Duration = 0.2f;

    UISprite sprite;
    float startAlpha;
    float startTime;

    void Awake()
    {
        sprite = GetComponent<UISprite>();
        startAlpha = sprite.alpha;
    }

    void Start()
    {
        StageScript.Instance.PlayerLogic.OnPickup += PlayerLogic_OnPickup;
        // A start time of zero puts the fade long past its end, so the sprite stays transparent
        // until the first pickup. Mathf.Lerp clamps the factor to 1.
        startTime = 0f;
    }

    void OnDestroy()
    {
        if (StageScript.Instance == null || StageScript.Instance.PlayerLogic == null || StageScript.Instance.PlayerMove == null)
        {
            return;
        }

        StageScript.Instance.PlayerLogic.OnPickup -= PlayerLogic_OnPickup;
    }

    void OnEnable()
    {
        startTime = 0f;
    }

    void PlayerLogic_OnPickup(IPickupScript obj)
    {
        startTime = Time.time;
    }

    void Update()
    {
        sprite.alpha = Mathf.Lerp(startAlpha, 0f, (Time.time - startTime) / Duration);
    }
}
