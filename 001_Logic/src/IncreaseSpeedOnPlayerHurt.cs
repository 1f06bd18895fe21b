/*
 * Each time the player is hurt, applies a temporary multiplicative move-speed buff of Power for
 * Duration seconds. Subscribes to OnHurt in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

class IncreaseSpeedOnPlayerHurt : MonoBehaviour
{
    public float Duration = 1.5f;
    public float Power = 1.4f;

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
        // Buff speed for a short time

        if( buffData == null )
        {
            buffData = playerLogicScript.AddTemporaryBuff( playerLogicScript.MoveSpeed, new Logic.Buffs.BuffFloat( Logic.Buffs.BuffTypes.Multiplicative, Power ), Duration );
        }
        else
        {
            // Later hits reuse the stored buff record, resetting its value and duration and
            // passing it back to AddTemporaryBuff instead of creating a new buff.
            buffData.Buff.Value = Power;
            buffData.Duration = Duration;
            playerLogicScript.AddTemporaryBuff( buffData );
        }
    }

}
