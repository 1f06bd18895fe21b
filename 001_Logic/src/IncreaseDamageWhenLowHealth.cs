/*
 * Adds a multiplicative damage buff to the player, subscribing in Start. The buff is 1 + Amount
 * while health is at or below HealthValue of its maximum and 1 otherwise, and it is re-evaluated
 * whenever health changes.
 */
using UnityEngine;
using Logic.Buffs;

class IncreaseDamageWhenLowHealth : MonoBehaviour
{
    public float Amount;
    public float HealthValue = 0.25f;

    private PlayerLogicScript playerLogicScript;
    private BuffFloat buff;

    void Start()
    {
        buff = new BuffFloat( BuffTypes.Multiplicative, 1 );

        playerLogicScript = StageScript.Instance.PlayerLogic;

        playerLogicScript.Health.OnValueChange += Health_OnValueChange;

        playerLogicScript.DamageBoost.AddBuff( buff );
    }

    void Health_OnValueChange( float obj )
    {
        // For example, with max health 100 and HealthValue 0.25, health of 25 or less counts as
        // low.
        bool lowHealth = obj <= playerLogicScript.Health.MaxValue * HealthValue;

        if( lowHealth )
        {
            buff.Value = 1 + Amount;
        }
        else
        {
            buff.Value = 1;
        }

        // A changed buff value takes effect only after the final value is recalculated.
        playerLogicScript.DamageBoost.UpdateFinalValue();
    }
}
