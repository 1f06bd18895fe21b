/*
 * Heals the player by a flat Amount each time StageScript raises OnBrokeThing, subscribing in
 * Start.
 */
using UnityEngine;

class IncreaseHealthWhenBreakingThings : MonoBehaviour
{
    public float Amount;

    private PlayerLogicScript playerLogicScript;

    void Awake()
    {
    }

    void Start()
    {
        playerLogicScript = StageScript.Instance.PlayerLogic;
        StageScript.Instance.OnBrokeThing += Instance_OnBrokeThing;

    }

    void Instance_OnBrokeThing()
    {
        playerLogicScript.Health.Value += Amount;
    }
}
