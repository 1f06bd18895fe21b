/*
 * Makes the player jump whenever they are hurt, subscribing to OnHurt in Start and unsubscribing
 * in OnDestroy. The damage details are not used.
 */
using UnityEngine;

class JumpOnPlayerHurt : MonoBehaviour
{
    private PlayerLogicScript playerLogicScript;
    private PlayerLogicScript.TemporaryBuffData buffData;

    void Awake()
    {
    }

    void Start()
    {
        playerLogicScript = StageScript.Instance.PlayerLogic;
        playerLogicScript.OnHurt += playerLogicScript_OnHurt;

    }

    void OnDestroy()
    {
        if ( playerLogicScript != null )
            playerLogicScript.OnHurt -= playerLogicScript_OnHurt;
    }

    void playerLogicScript_OnHurt( DamageStruct obj )
    {
        StageScript.Instance.PlayerMove.Jump();
    }
}
