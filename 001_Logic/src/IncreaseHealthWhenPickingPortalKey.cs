/*
 * Each time the player gains a key, restores HealthAmount of max health and ManaAmount of each of
 * the three mana maximums. Subscribes to OnKeyChange in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

class IncreaseHealthWhenPickingPortalKey : MonoBehaviour
{
    public float HealthAmount = 0.25f;
    public float ManaAmount = 0.25f;

    private PlayerLogicScript playerLogicScript;

    void Awake()
    {
    }

    void Start()
    {
        playerLogicScript = StageScript.Instance.PlayerLogic;
        StageScript.Instance.PlayerLogic.OnKeyChange += OnKeyChanged;
    }

    void OnDestroy()
    {
        if ( playerLogicScript != null )
            playerLogicScript.OnKeyChange -= OnKeyChanged;
    }

    void OnKeyChanged( bool hasKey )
    {
        if( hasKey )
        {
            // For example, max health 200 with HealthAmount 0.25 adds 50. A change to false,
            // meaning no key, does nothing.
            playerLogicScript.Health.Value += playerLogicScript.Health.MaxValue * HealthAmount;
            playerLogicScript.Mana1.Value += playerLogicScript.Mana1.MaxValue * ManaAmount;
            playerLogicScript.Mana2.Value += playerLogicScript.Mana2.MaxValue * ManaAmount;
            playerLogicScript.Mana3.Value += playerLogicScript.Mana3.MaxValue * ManaAmount;
        }
    }
}
