/*
 * Reveals every child of this object once the player holds the key. Start subscribes to the
 * stage's key-change event and then replays the current key state at once, so the children also
 * appear when the key was picked up before this object started. OnDestroy drops the subscription
 * while the stage still exists.
 */
using UnityEngine;
using Logic;

public class ActivateOnEvent : MonoBehaviour
{
    public enum ActivationEvents
    {
        PickKey
    }

    public ActivationEvents OnEvent;

    void Start()
    {
        switch (OnEvent)
        {
            case ActivationEvents.PickKey:
                StageScript.Instance.PlayerLogic.OnKeyChange += PlayerLogic_OnKeyChange;
                this.PlayerLogic_OnKeyChange(StageScript.Instance.PlayerLogic.HasKey);
                break;
            default:
                break;

        }
    }

    void Instance_OnPortalNotReady()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    void PlayerLogic_OnKeyChange(bool hasKey)
    {
        // Losing the key returns early, so children that were already shown stay active.
        if (!hasKey) return;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        if (StageScript.Instance != null)
        {
            StageScript.Instance.PlayerLogic.OnKeyChange -= PlayerLogic_OnKeyChange;
        }
    }
}
