/*
 * Multiplies the player's move speed by Factor while the player is airborne and by 1 on the
 * ground. One buff is added in Start and set again each frame in Update.
 */
using UnityEngine;
using Logic.Buffs;

class IncreaseSpeedOnJump : MonoBehaviour
{
    public float Factor = 1.5f;

    private BuffFloat moveBuff;

    void Start()
    {
        moveBuff = new BuffFloat( BuffTypes.Multiplicative, 1 );

        StageScript.Instance.PlayerLogic.MoveSpeed.AddBuff( moveBuff );
    }

    void Update()
    {
        if( StageScript.Instance.PlayerMove.IsGrounded )
        {
            moveBuff.Value = 1;
        }
        else
        {
            moveBuff.Value = Factor;
        }

        StageScript.Instance.PlayerLogic.MoveSpeed.UpdateFinalValue();
    }

    void OnDestroy()
    {
    }
}
