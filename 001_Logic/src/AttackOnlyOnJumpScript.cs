/*
 * Lets the player attack only while airborne: a coroutine started in Start sets DisableAttack from
 * PlayerMove.IsGrounded on every frame.
 */
using UnityEngine;
using System.Collections;

internal class AttackOnlyOnJumpScript : MonoBehaviour {
	void Start () 
	{
        StartCoroutine(DoAttackOnlyOnJump());
    }
    


    IEnumerator DoAttackOnlyOnJump()
    {
        while (true)
        {
            if (StageScript.Instance.PlayerMove.IsGrounded) { 
                StageScript.Instance.PlayerMove.DisableAttack = true;    
            } else {
                StageScript.Instance.PlayerMove.DisableAttack = false;
            }

            yield return null;
        }
    }

    void OnDestroy()
    {
        // On destroy the restriction is lifted, but only while the stage singleton still exists.
        if (StageScript.HasInstance)
        {
            StageScript.Instance.PlayerMove.DisableAttack = false;
        }
    }
}
