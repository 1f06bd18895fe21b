/*
 * Multiplies the player's fire rate by Factor in all four weapon categories while the player
 * stands still. Start adds one shared buff to each category. Update sets the buff's value every
 * frame and recalculates each category's final value so the change applies.
 */
using UnityEngine;
using Lorrevia.Utils;
using Logic.Buffs;

class IncreaseFireRateWhenStationary : MonoBehaviour
{
    public float Factor = 1.5f;

    private BuffFloat fireBuff;

    void Start()
    {
        fireBuff = new BuffFloat( BuffTypes.Multiplicative, 1 );

        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Free ).AddBuff( fireBuff );
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana1 ).AddBuff( fireBuff );
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana2 ).AddBuff( fireBuff );
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana3 ).AddBuff( fireBuff );
    }

    void Update()
    {
        // Speeds at or below 0.01 count as standing still.
        if( GameMath._XZ( StageScript.Instance.PlayerMove.RelativeSpeed ).magnitude <= 0.01f )
        {
            fireBuff.Value = Factor;
        }
        else
        {
            fireBuff.Value = 1;
        }

        // All four categories share the same buff object, so each one must be recalculated after
        // its value changes.
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Free ).UpdateFinalValue();
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana1 ).UpdateFinalValue();
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana2 ).UpdateFinalValue();
        StageScript.Instance.PlayerLogic.GetFireRateFactor( WeaponCategories.Mana3 ).UpdateFinalValue();
    }

    void OnDestroy()
    {
    }
}
