/*
 * Grants the player Duration seconds of temporary invulnerability each time the player is hurt. It
 * subscribes to the hurt event on Start and unsubscribes on destroy.
 */
using Logic;
using UnityEngine;

class PlayerHurtShield : MonoBehaviour
{
    public float Duration = 1.0f;

    private PlayerLogicScript playerLogicScript;

    private void Start()
    {
        playerLogicScript = StageScript.Instance.PlayerLogic;
        playerLogicScript.OnHurt += playerLogicScript_OnHurt;
    }

    private void OnDestroy()
    {
        if (playerLogicScript != null)
            playerLogicScript.OnHurt -= playerLogicScript_OnHurt;
    }

    private void playerLogicScript_OnHurt(DamageStruct obj)
    {
        playerLogicScript.SetTemporalInvulnerability(Duration);
    }
}
